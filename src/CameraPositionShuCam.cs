using UnityEngine;

//=========================================================
// CameraPositionShuCam
//  - sets the native viewport rectangle of the main
//    camera because GUI layer doesn't have a viewport
//    rectangle and distorts in free
//=========================================================

public class CameraPositionShuCam : MonoBehaviour
{
    private Camera cameraRef;    // camera of shu camera

    public float camWidth = 0.5f;
    public float camHeight = 0.2f;

    //---------------------------------------------------------

    public static float ShuCamWidth { get; private set; }
    public static float ShuCamHeight { get; private set; }

    //---------------------------------------------------------

    private void Start()
    {
        cameraRef = GetComponent<Camera>();

        // Portrait Mode
        if(Screen.height > Screen.width)
        {
            ShuCamWidth = camWidth;
            ShuCamHeight = ShuCamWidth * Screen.width / Screen.height;

            cameraRef.rect = new Rect(0.0f, 0.0f, ShuCamWidth, ShuCamHeight);
        }
        else      // Landscape Mode
        {
            ShuCamHeight = camHeight;
            // Portrait and landscape size from the shorter side's fraction, so the viewport stays
            // square in pixels.
            ShuCamWidth = ShuCamHeight * Screen.height / Screen.width;

            cameraRef.rect = new Rect(0.0f, 0.0f, ShuCamWidth, ShuCamHeight);
        }
    }
}
