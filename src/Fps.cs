/*
 * Requests up to 300 frames per second and draws a smoothed frame time and frame rate in the
 * top-left corner, also exposing the rate through the static fps.
 */
using UnityEngine;

public class Fps : MonoBehaviour
{
    float deltaTime = 0.0f;
    public static float fps;

    void  Awake()
	{
		Application.targetFrameRate = 300;

	}
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Moving average that shifts one tenth of the way toward each new frame time.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Text size is 2% of screen height by integer division: a height of 1080 gives 21.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
