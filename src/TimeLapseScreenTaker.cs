/*
 * Toggles time-lapse capture with screenKey or the optional named button. While running, it saves
 * a screenshot at superSize resolution every betweenFrames seconds, with milliseconds in the name
 * so close frames differ.
 */
using UnityEngine;

using System;

public class TimeLapseScreenTaker : MonoBehaviour
{
    public int superSize = 4;
    bool started = false;
    public float betweenFrames = .05f;

    /// <summary>
    /// Starts at 0, so the first frame after starting captures at once.
    /// </summary>
    float timer = 0;

    public KeyCode screenKey = KeyCode.F11;

    public string buttonName = string.Empty;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(screenKey) || (buttonName.Length > 0 && Input.GetButtonDown(buttonName)))
        {
            started = !started;

        }


        if (started)
        {

            timer -= Time.deltaTime;
            if (timer <= 0)
            {

                Application.CaptureScreenshot(DateTime.Now.ToString("yy-MM-dd HH.mm.ss.fff") + " — Unity Screen.png", superSize);
                // Adding the interval instead of resetting carries any overshoot forward: a timer
                // at -0.01 becomes 0.04 with the 0.05 default.
                timer += betweenFrames;

            }

        }
    }
}
