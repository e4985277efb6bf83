/*
 * Saves a screenshot at superSize times the resolution when screenKey or the optional named button
 * is pressed, naming it by the current time. An empty buttonName skips the button check. It also
 * runs in edit mode.
 */
using UnityEngine;

using System;

[ExecuteInEditMode]
public class ScreenTaker : MonoBehaviour
{
    
    public int superSize = 8;
    public KeyCode screenKey = KeyCode.F12;
    public string buttonName = string.Empty;
    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(screenKey) || (buttonName.Length > 0 && Input.GetButtonDown(buttonName))) 
        {
            Application.CaptureScreenshot(DateTime.Now.ToString("yy-MM-dd HH.mm.ss") + " — Unity Screen.png", superSize);
        }
    }
}
