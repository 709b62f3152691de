using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    private bool isFollow;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Following starts once the player reaches z = -3 and is never switched off.
        if (player.transform.localPosition.z >= -3)
        {
            isFollow = true;
        }
    }

    private void LateUpdate()
    {
        if (isFollow)
        {
            // LateUpdate runs after the player has moved this frame, which keeps the camera 12
            // units behind without lag.
            transform.localPosition = player.transform.localPosition - new Vector3(0, 0, 12);
        }
    }
}
