// Stand-in for the engine's post-processing add-on (not the add-on itself): the camera's effect is a
// plain component, and GraphicsUtils.Destroy destroys what it is given.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
