/*
 * Draws a smoothed frame time and fps readout, plus the extra text on a second line, in the
 * top-left corner; Update feeds the average and screen width that OnGUI reads.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {

    public static FPSDisplay instance;

    float deltaTime = 0.0f;
    int h;
    int w;
    int fontSize;

    public string extra = string.Empty;

    private void Awake()
    {
        // Computed once, so resizing the screen later has no effect. A height of 1080 gives h = 21
        // and fontSize = 21.
        h = Screen.height * 2 / 100;
        fontSize = h;
        instance = this;
    }

    void Update()
    {
        // Moves the average 10% toward the latest frame time each frame, so at a steady 20 ms it
        // approaches 20 ms and shows 50 fps.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        w = Screen.width;
    }

    public void manualSet()
    {
       instance = this;
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = fontSize ;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        text += "\n " + extra;

        GUI.Label(rect, text, style);

    }
}
