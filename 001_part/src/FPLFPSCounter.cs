/*
 * Counts frames in Update and, once more than a second of Time.time has passed since the last
 * report, writes the count to the BELVONIAText and resets. The legacy GUIText is used only when no
 * BELVONIAText is set. Awake falls back to a text component on the same object.
 */
using UnityEngine;

public class FPLFPSCounter : MonoBehaviour
{
    public BELVONIAText text;
    public GUIText textGUI;

    private int _framesSinceLastSecond = 0;
    private float _lastSecond = 0; // game time when the current fps was last updated

    void Awake()
    {
        if (text == null)
        {
            text = GetComponent<BELVONIAText>();
        }
    }

    void Update()
    {
        UpdateRenderedFrame();
    }

    void OnPostRender()
    {
    }

    private void UpdateRenderedFrame()
    {
        if (Time.time > _lastSecond + 1f)
        {
            if (text)
            {
                text.Text = "FPS : " + _framesSinceLastSecond;
            }
            else if (textGUI)
            {
                textGUI.text = "FPS : " + _framesSinceLastSecond;
            }
            _lastSecond = Time.time;
            _framesSinceLastSecond = 0;
        }
        else
        {
            // For example, 60 frames counted before the second elapses are shown as "FPS : 60".
            _framesSinceLastSecond++;
        }
    }
}
