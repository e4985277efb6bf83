using UnityEngine;

//=========================================================
// CameraSceneExplorer
//  - simple script to read movmenet keys to move the Explorer's
//    game object which houses a second camera
//  - lets the user look around
//=========================================================

public class CameraSceneExplorer : MonoBehaviour
{
    //---------------

    private Camera mainCamera;
    private int mcMask;

    public Camera explorerCamera;
    private int eMask;

    public float panSpeed = 10.0f;
    public float rotateSpeed = 10.0f;
    public float zoomSpeed = 1.0f;

    private bool followingMC = true;

    //---------------------------------------------------------

    private void Start()
    {
        // The explorer camera's mask is saved and then zeroed so it renders nothing until explorer
        // mode is switched on.
        eMask = explorerCamera.cullingMask;

        explorerCamera.cullingMask = 0;
    }

    //---------------------------------------------------------

    private void Update()
    {
        if (mainCamera == null)
        {
            FindMainCamera();
            return;
        }

        // explorer mode activated
        if (Input.GetKeyDown(KeyCode.E))
        {
            GameState.inputMode = GameState.InputMode.NoControl ;

            // Switching views swaps the two culling masks rather than enabling and disabling the
            // cameras.
            mainCamera.cullingMask = 0;
            
            explorerCamera.cullingMask = eMask;

            followingMC = false;
        }

        // return to control mode
        if (Input.GetKeyDown(KeyCode.R))
        {
            GameState.inputMode = GameState.InputMode.ShuControl;

            mainCamera.cullingMask = mcMask;

            explorerCamera.cullingMask = 0;

            followingMC = true;
        }

        //---------------------------------------------------------

        // following main camera - reset local coordinates
        if (followingMC)
        {
            // While following, the rig tracks the main camera's position, but its rotation is left
            // as it was last set in explorer mode.
            explorerCamera.transform.localPosition = Vector3.zero;

            transform.position = mainCamera.transform.position;
        }

        // in explorer mode
        else
        {
            // Handle Pan
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                explorerCamera.transform.localPosition += Vector3.left * panSpeed * Time.deltaTime;
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                explorerCamera.transform.localPosition += Vector3.right * panSpeed * Time.deltaTime;
            }

            if (Input.GetKey(KeyCode.UpArrow))
            {
                explorerCamera.transform.localPosition += Vector3.up * panSpeed * Time.deltaTime;
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                explorerCamera.transform.localPosition += Vector3.down * panSpeed * Time.deltaTime;
            }

            // Handle Rotate - we rotate the entire GameObject containing the camera
            if (Input.GetKey(KeyCode.LeftShift))
            {
                // Negating back gives forward, so Shift and Alt spin in opposite directions about
                // the view axis.
                transform.Rotate(-Vector3.back * rotateSpeed * Time.deltaTime);
            }

            if (Input.GetKey(KeyCode.LeftAlt))
            {
                transform.Rotate(Vector3.back * rotateSpeed * Time.deltaTime);
            }

            // Handle Zoom
            if (Input.GetKey(KeyCode.Z))
            {
                explorerCamera.orthographicSize += zoomSpeed * Time.deltaTime;
            }

            if (Input.GetKey(KeyCode.X))
            {
                explorerCamera.orthographicSize -= zoomSpeed * Time.deltaTime;
            }

            //---------------------------------------------------------

            // transform any new positions set for the camera from inputs relative to camera space, back to world space by 
            // setting the world space coords to the same amount the explorer game object has been moved in camera space 
            transform.position = transform.TransformPoint(explorerCamera.transform.localPosition);

            // since we've updated the world coords we reset the local back
            explorerCamera.transform.localPosition = Vector3.zero;
        }

        //---------------------------------------------------------
    }

    //---------------------------------------------------------

    void FindMainCamera()
    {
        // If no object is tagged MainCamera yet, mainCamera stays null and Update tries again.
        GameObject mainCameraObj = GameObject.FindGameObjectWithTag("MainCamera");
        mainCamera = (mainCameraObj != null) ? mainCameraObj.camera : null;

        if (mainCamera != null)
        {
            mcMask = mainCamera.cullingMask;
        }
    }

    //---------------------------------------------------------
}
