using UnityEngine;

public class AudioController : MonoBehaviour
{
    [SerializeField] private GameObject audioController;
    private AudioSource au;
    [SerializeField] private AudioClip[] AuClip;

    // Start is called before the first frame update
    void Start()
    {
        au = audioController.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void PlayAudio(int index)
    {
        // While muted the clip is not even assigned.
        if (!SceneController.isMute)
        {
            // There is one AudioSource, so starting a clip cuts off whatever was playing. The
            // index must be within AuClip.
            au.clip = AuClip[index];
            au.Play();
        }
    }
}
