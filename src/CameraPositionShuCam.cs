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

    public static float ShakeCamWidth { get; private set; }
    public static float ShakeCamHeight { get; private set; }

    //---------------------------------------------------------

    private void Start()
    {
        cameraRef = GetComponent<Camera>();

        // Portrait Mode
        if(Screen.height > Screen.width)
        {
            ShakeCamWidth = camWidth;
            ShakeCamHeight = ShakeCamWidth * Screen.width / Screen.height;

            cameraRef.rect = new Rect(0.0f, 0.0f, ShakeCamWidth, ShakeCamHeight);
        }
        else      // Landscape Mode
        {
            ShakeCamHeight = camHeight;
            // Portrait and landscape size from the shorter side's fraction, so the viewport stays
            // square in pixels.
            ShakeCamWidth = ShakeCamHeight * Screen.height / Screen.width;

            cameraRef.rect = new Rect(0.0f, 0.0f, ShakeCamWidth, ShakeCamHeight);
        }
    }
}
