using UnityEngine;

/// <summary>
/// Holds per-wing data only; other components read these fields.
/// </summary>
public class WingController : MonoBehaviour
{
    public int value;
    /// <summary>
    /// Defaults false, so a wing gives no combo unless set.
    /// </summary>
    public bool isComboo=false;
    public bool isChangeBallValue=false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
