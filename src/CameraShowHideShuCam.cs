using UnityEngine;

//=========================================================
// CameraShowHideShuCam
//  - turns the camera off so it doesn't render and take up 
//    space when the GUI blocks the main one
//=========================================================

public class CameraShowHideShuCam : MonoBehaviour
{
    public Camera cameraRef;    // camera of shu camera

    //---------------------------------------------------------

    private void Start()
    {
        cameraRef.enabled = false;
    }

    //---------------------------------------------------------

    void Update()
    {
        // The thumbnail camera renders only during player control with no active power and with
        // camera touch controls selected.
        if (GameState.inputMode == GameState.InputMode.ShuControl && GameState.shuCurrentPower == GameState.ShuCurrentPower.None
            && GameState.uiTouchMode == GameState.UITouchMode.CameraTouchControls)
        {
            cameraRef.enabled = true;
        }
        else
        {
            cameraRef.enabled = false;
        }
    }

    //---------------------------------------------------------
}
