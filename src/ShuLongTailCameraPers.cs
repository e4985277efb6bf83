/*
 * Perspective follow camera for a ShuLongTail player on a planet. Each physics tick it measures
 * the player's uncapped height above the nearest planet's sampled surface point. It builds a
 * target above the player on screen, backs it off along the camera's up axis by that height, and
 * damps the rig toward it. It then damps the camera's world z toward a target from height and
 * speed and switches to ultraZoomFOV once the height reaches ultraZoomHeight. Start negates the
 * distance settings into z values. Releasing C toggles an OnGUI readout.
 */
using UnityEngine;
using RootMotion;

public class ShuLongTailCameraPers : MonoBehaviour
{
    GameObject player;
    Transform transformToStickWith;
    /// <summary>
    /// Read for position and speed; the player must carry a ShuLongTail component, or the camera
    /// never starts.
    /// </summary>
    ShuLongTail myShu;
    Transform myTransform;
    public Camera characterCamera;

    /// <summary>
    /// World-space follow target rebuilt each tick.
    /// </summary>
    Vector3 cameraOffset;
    /// <summary>
    /// Added to viewport y, where 1 is a full screen height, so 3.5 aims three and a half screens
    /// above the player.
    /// </summary>
    public float cameraOffsetFactor = 3.5f;    // how far from the top of the screen the player should be
    public float followSpeedMax = 100.0f;
    public float followSmoothTime = 0.01f;
    public float startCameraDist = 20f;
    public float zoomSmoothTime = 1.0f;
    public float zoomSpeedMax = 15.0f;
    public float heightToStartZoom = 30.0f;

    public float speedToZoomAt = 15.0f;
    public float distForSpeeding = 25.0f;
    public float delayForStoppedZoomIn = 2.0f;
    public float fieldOfView = 20.0f;  // controls how zoomed in we are to an object

    public float ultraZoomHeight = 50.0f;
    public float ultraZoomFOV = 1.5f;

    Vector3 followVelocity;
    float currentZoom;
    float desiredZoom;
    float currentZoomVelocity;
    Ray r;
    float distanceToGround;
    float startTime;

    private bool enableDebug = false;

    void Start()
    {
        myTransform = transform;
        // After Start these fields are negative z positions, -20 and -25 at the defaults.
        startCameraDist = -startCameraDist;
        distForSpeeding = -distForSpeeding;
        characterCamera.fieldOfView = fieldOfView;
    }

    void FindPlayer()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            transformToStickWith = player.transform;
            myShu = player.GetComponent<ShuLongTail>();
        }
    }

    void FixedUpdate()
    {
        // Searches and returns until both the player and its ShuLongTail are found, so movement
        // begins on the tick after.
        if (transformToStickWith == null || myShu == null)
        {
            FindPlayer();

            return;
        }

        if (player.rigidbody == null)
        {
            Debug.LogWarning("The Player object has no rigid body...and that isn't much use to us is it?");
            return;
        }

        PlanetInstance nearestPlanetInstance = PlanetInstance.FindNearestPlanetInstance(myShu.MyTransform.position);
        Vector3 surfacePoint = nearestPlanetInstance.SampleSurfacePointWorld(myShu.MyTransform.position);

        // No height cap here, so both the back-off offset and the height-based zoom grow with
        // height without limit.
        distanceToGround = (myShu.MyTransform.position - surfacePoint).magnitude;

        // The viewport z keeps the player's depth, so the round trip shifts only the on-screen
        // height.
        cameraOffset = characterCamera.WorldToViewportPoint(player.transform.position);
        cameraOffset += new Vector3(0, cameraOffsetFactor, 0);
        cameraOffset = characterCamera.ViewportToWorldPoint(cameraOffset);

        // Rotating (0, height, 0) by the camera's rotation backs the target off along the camera's
        // up axis, by more the higher the player is.
        cameraOffset -= (characterCamera.transform.rotation * new Vector3(0, distanceToGround, 0));  // From the new camera offset point, we subtract our our final camera zoom.
                                                                                                     // The following code SmoothDamps the camera's transform to the result

        myTransform.position = Vector3.SmoothDamp
                            (
                                myTransform.position,
                                cameraOffset,
                                ref followVelocity,
                                followSmoothTime,
                                followSpeedMax,
                                Time.fixedDeltaTime
                            );

        // Zoom acts on world z whatever the camera faces.
        currentZoom = characterCamera.transform.position.z;

        // Near the ground and fast: target the speeding z and cancel the slow timer.
        if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude >= speedToZoomAt)
        {
            desiredZoom = distForSpeeding;

            startTime = 0.0f;
        }
        else if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude < speedToZoomAt)
        {
            // The first slow tick holds the speeding z and starts the timer; after
            // delayForStoppedZoomIn seconds the target returns to the start z, and it keeps its
            // last value until then.
            if (startTime == 0.0f)
            {
                startTime = Time.time;
                desiredZoom = distForSpeeding;
            }
            else if (Time.time - startTime >= delayForStoppedZoomIn)
            {
                desiredZoom = startCameraDist;
            }
        }
        else if (distanceToGround >= heightToStartZoom)
        {
            // Example: a height of 40 gives -20 - 120 = -140; a height of 60 gives -200.
            desiredZoom = startCameraDist - (distanceToGround * 3.0f);
        }
        else
        {
            desiredZoom = startCameraDist;
        }

        // Only z is damped, at most 15 units per second by default; x and y stay as they are.
        characterCamera.transform.position = new Vector3(characterCamera.transform.position.x,
                                                         characterCamera.transform.position.y,
                                                     Mathf.SmoothDamp
                                                      (
                                                          currentZoom,
                                                          desiredZoom,
                                                          ref currentZoomVelocity,
                                                          zoomSmoothTime,
                                                          zoomSpeedMax,
                                                          Time.fixedDeltaTime
                                                      ));

        // if the player is really high up, we'll switch the Field of View to a
        // far off destination point. YES
        // the player is truly out of this world
        if (distanceToGround >= ultraZoomHeight)
        {
            // Because the height is uncapped, this branch is reached from a height of 50.
            characterCamera.fieldOfView = ultraZoomFOV;
        }
        else if (distanceToGround < ultraZoomHeight - 25.0f)
        {
            // Heights from 25 up to 50 change neither branch, so the field of view holds its last
            // value and does not flicker.
            characterCamera.fieldOfView = fieldOfView;
        }

        // Each C release seen by a physics tick flips the overlay.
        if (Input.GetKeyUp(KeyCode.C))
        {
            if (enableDebug)
            {
                enableDebug = false;
            }
            else
            {
                enableDebug = true;
            }
        }
    }

    /// <summary>
    /// Shows speed and ground distance rounded by N0.
    /// </summary>
    void OnGUI()
    {
        if (!enableDebug)
        {
            return;
        }

        GUILayout.BeginArea(new Rect(5, 5, 200, 400));

        GUILayout.Label("Current Speed: " + transformToStickWith.rigidbody.velocity.magnitude.ToString("N0"));

        GUILayout.Label("X Speed: " + transformToStickWith.rigidbody.velocity.x.ToString("N0"));

        GUILayout.Label("Y Speed: " + transformToStickWith.rigidbody.velocity.y.ToString("N0"));

        GUILayout.Label("Distance To Ground: " + distanceToGround.ToString("N0"));

        GUILayout.EndArea();
    }
}
