/*
 * Shows the device camera feed on a plane in front of the game camera and sizes the plane to the
 * feed's aspect ratio. The texture, setup state and aspect are static, so all instances share one
 * camera, and only an instance that finds the state Uninitialised starts EnableCamera from Start.
 * That coroutine picks a device, creates the texture, asks for permission, waits for the first
 * frame and sets CameraStarted. Update then applies the texture and plane size once, and rescales
 * whenever the device orientation changes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Setup progress shared by all instances. Start sets Initialising, and EnableCamera sets
/// CameraFound or NoCameraFound and later CameraStarted. OnDestroy returns the state to
/// Uninitialised when a texture exists.
/// </summary>
public enum DeviceCameraState
{
    Uninitialised,
    Initialising,
    CameraFound,
    CameraStarting,
    CameraStarted,
    NoCameraFound
}

public class WebCamera : MonoBehaviour
{
    // Plane must always be present in scene to show the camera!
    public Renderer planeToDrawOn;
    public Camera gameCameraOptional;

    public static WebCamTexture theCameraTexture;
    public static DeviceCameraState state;
    /// <summary>
    /// Camera width divided by height, left at 1 until the first frame arrives; SetScale fits the
    /// plane to it.
    /// </summary>
    public static float proportion = 1;

    public bool autoDestroyIfNoCamera;
    /// <summary>
    /// True once the texture and plane size have been applied. It is cleared on regaining focus so
    /// Update applies them again.
    /// </summary>
    private bool camViewIsSet;
    public bool showDebug;
    public float depth = 500.0f;

    public bool preferRearCamera = true;

    // Set this if you know the screen is going to be mirrored (detected using switch cam, for example).
    public bool mirror = true; 

    private Transform myTransform;
    private Transform planeTransform;
    private float xScale = 1.0f;
    private float yScale = 1.0f;
    private float zScale = 1.0f;
    private DeviceOrientation lastOrientation;

    void Start()
    {
        myTransform = transform;
        planeTransform = planeToDrawOn.transform;

        if (gameCameraOptional == null)
        {
            gameCameraOptional = Camera.main;
        }

        lastOrientation = Input.deviceOrientation;
        
        if (state == DeviceCameraState.Uninitialised)
        {
            state = DeviceCameraState.Initialising;
            StartCoroutine("EnableCamera");
        }
    }

	void Update ()
    {
        if (!camViewIsSet && state == DeviceCameraState.CameraStarted)
        {
            planeToDrawOn.material.mainTexture = theCameraTexture;
            SetPosition();
            SetScale();
            camViewIsSet = true;
        }
        else if (state == DeviceCameraState.NoCameraFound && autoDestroyIfNoCamera)
        {
            Destroy(gameObject);
        }

        if (Input.deviceOrientation != lastOrientation)
        {
            lastOrientation = Input.deviceOrientation;

            SetScale();
        }
    }

    void SetPosition()
    {
        planeTransform.localPosition = new Vector3(0, 0, depth);
    }

    void SetScale()
    {
        float screenAspect = Screen.width / (float)Screen.height;

        // When the screen is narrower than the camera image, the plane is fitted by height;
        // otherwise it is fitted by width.
        if (screenAspect < proportion)
        {
            // White bars on the side.

            // Scale using height of the screen as reference point.
            Vector3 screenPosWorld = gameCameraOptional.ViewportToWorldPoint(new Vector3(0.5f, 1.0f, depth));
            // Get this point in local space.
            Vector3 screenPosInParentSpace = myTransform.InverseTransformPoint(screenPosWorld);

            // The y of the top-edge point in this object's space is treated as half the height,
            // and the plane mesh spans 10 units, so scale = 2y/10 = y/5. Example: y of 10 gives
            // height 2, and with proportion 1.5 the width is 3, negated when mirror flips the
            // image.
            float height = screenPosInParentSpace.y/5; // The plane is 10 world units in size. Think locally!
            float width = proportion * height * (mirror ? -1 : 1);

            planeTransform.localScale = new Vector3(width, 1, height);

            Debug.Log("Scale set touching inside y size. Screen Aspect: " + screenAspect + "; Cam: " + proportion);
        }
        else
        {
            // Black bars at the top or bottom.

            // Scale using width of the screen as reference point.
            Vector3 screenPosWorld = gameCameraOptional.ViewportToWorldPoint(new Vector3(1.0f, 0.5f, depth));
            // Get this point in local space.
            Vector3 screenPosInParentSpace = myTransform.InverseTransformPoint(screenPosWorld);

            float width = screenPosInParentSpace.x/5; // The plane is 10 world units in size. Think locally!
            // Height is taken from width before the mirror negation so it stays positive; for
            // example, width 4 with proportion 2 gives height 2.
            float height = width / proportion;

            width *= (mirror ? -1 : 1);

            planeTransform.localScale = new Vector3(width, 1, height);

            Debug.Log("Scale set touching inside x size. Screen Aspect: " + screenAspect + "; Cam: " + proportion);
        }
    }

    // Adjust ourselves to appear in the right place!
    void ApplyScaleAndOrientation()
    {
        // LandscapeLeft negates z and LandscapeRight negates x; portrait and other orientations
        // leave the scale unchanged.
        if (lastOrientation == DeviceOrientation.LandscapeLeft) // Normal landscape.
        {
            myTransform.localScale = new Vector3(xScale, yScale, -zScale);
        }
        else if (lastOrientation == DeviceOrientation.LandscapeRight) // Back-to-front landscape.
        {
            myTransform.localScale = new Vector3(-xScale, yScale, zScale);
        }
        else if (lastOrientation == DeviceOrientation.Portrait)
        {
        }
        else // Some unsupported landscape...
        {
        }
    }

    void OnDestroy()
    {
        if (theCameraTexture != null)
        {
            // The texture is shared, so destroying any one instance stops the feed for all of them
            // and lets the next Start run setup again.
            theCameraTexture.Stop();
            state = DeviceCameraState.Uninitialised;
        }
    }
    
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            camViewIsSet = false;
            // StartCoroutine runs EnableCamera up to its first yield immediately. The state is
            // therefore already CameraFound or NoCameraFound before the next Update, and the old
            // texture is not reapplied.
            StartCoroutine("EnableCamera");
        }
    }

    void StopCamera()
    {
        if (theCameraTexture != null)
        {
            Debug.Log("Camera stopped.");
        }
    }

    void CalcScale()
    {
        // constant height of scale: height = scale.z    
        xScale = Mathf.Abs(proportion * transform.localScale.z); // Use as the horizontal scale to maintain proper proportions.
        zScale = transform.localScale.z;
    }

    System.Collections.IEnumerator EnableCamera() 
    {    
        bool foundCamera = false;
        string desiredCameraName = string.Empty;

        if (WebCamTexture.devices != null)
        {
            for (int i = 0; i < WebCamTexture.devices.Length; i++)
            {
                Debug.Log("Camera found: " + WebCamTexture.devices[i].name);

                // The first device is always taken, and later ones replace it only if they face
                // the preferred way, so the last matching device wins. Example: front A, rear B
                // and rear C with preferRearCamera picks C; if none match, the first device stays.
                if (!foundCamera || (preferRearCamera && !WebCamTexture.devices[i].isFrontFacing) || (!preferRearCamera && WebCamTexture.devices[i].isFrontFacing))
                {
                    desiredCameraName = WebCamTexture.devices[i].name;
                    foundCamera = true;
                    Debug.Log("Will attempt to use this camera.");
                }
            }
        }

        if (foundCamera)
        {
            Debug.Log("Now attempting to init camera device.");
            // The previous shared texture is stopped and destroyed before a new one replaces it.
            if (theCameraTexture != null)
            {
                theCameraTexture.Stop();
                Destroy(theCameraTexture);
            }
            theCameraTexture = new WebCamTexture(desiredCameraName, 10000, 10000, 60);
            theCameraTexture.anisoLevel = 0;
            theCameraTexture.filterMode = FilterMode.Trilinear;
            theCameraTexture.wrapMode = TextureWrapMode.Clamp;
            state = DeviceCameraState.CameraFound;
            Debug.Log("Camera assigned.");
        }
        else
        {
            state = DeviceCameraState.NoCameraFound;
        }  
   
        if (state == DeviceCameraState.CameraFound && !theCameraTexture.isPlaying)
        {
            // This will request authoisation for WebCamTexture devices used on iOS.    
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);

            // Start camera capture.
            if (Application.HasUserAuthorization(UserAuthorization.WebCam)) 
            {
                theCameraTexture.Play();
                // The size stays 16x16 until the first frame arrives.
                while (theCameraTexture.width <= 16)
                {
                    yield return null;
                }
                Debug.Log("Camera started. (" + theCameraTexture.deviceName + ", " + theCameraTexture.width + "x" + theCameraTexture.height + ", filter: " + theCameraTexture.filterMode + ", ansio: " + theCameraTexture.anisoLevel + ")");
                // Float division: 1280x720 gives about 1.78 rather than the integer 1.
                proportion = theCameraTexture.width/(float)theCameraTexture.height;
                state = DeviceCameraState.CameraStarted;
            }
        }
    } 

    void OnGUI()
    {
        if (showDebug && theCameraTexture != null)
        {
            GUI.Label(new Rect(5, 5, 250, 45), SystemInfo.graphicsDeviceName);
            GUI.Label(new Rect(5, 50, 250, 45), "Size: " + theCameraTexture.width + "x" + theCameraTexture.height + "; proportion: " + proportion);
        }
    }
}
