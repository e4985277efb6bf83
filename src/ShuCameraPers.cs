/*
 * Perspective follow camera for a Shu player on a planet. Each physics tick it measures the
 * player's height above the nearest planet's sampled surface point, capped at heightToStopZoom. It
 * builds a follow target by moving the player's viewport position up by cameraOffsetFactor,
 * converting it back to world space and backing off along the camera's up axis by that height; the
 * rig is damped toward it. It then picks a target world z for the camera from height and speed,
 * damps the camera's z toward it, and switches the field of view at large heights. Start turns the
 * distance settings into negative z values.
 */
using UnityEngine;
using RootMotion;

public class ShuCameraPers : MonoBehaviour
{
    GameObject player;
    Transform transformToStickWith;
    Shu myShu;
    Transform myTransform;
    public Camera characterCamera;

    /// <summary>
    /// World-space follow target, rebuilt every tick from the player's current screen position.
    /// </summary>
    Vector3 cameraOffset;
    public float cameraOffsetFactor = 0.25f;    // how far from the top of the screen the player should be
    public float followSpeedMax = 100.0f;
    public float followSmoothTime = 0.01f;
    public float startCameraDist = 50f;
    public float zoomSmoothTime = 1.0f;
    public float zoomSpeedMax = 50.0f;
    public float heightToStartZoom = 15.0f;
    public float heightToStopZoom = 40.0f;
    public float speedToZoomAt = 15.0f;
    public float distForSpeeding = 160.0f;
    public float delayForStoppedZoomIn = 2.0f;
    public float fieldOfView = 20.0f;  // controls how zoomed in we are to an object

    public float ultraZoomHeight = 50.0f;
    public float ultraZoomFOV = 1.75f;

    Vector3 followVelocity;
    float currentZoom;
    float desiredZoom;
    float currentZoomVelocity;
    Ray r;
    float distanceToGround;
    float startTime;

    void Start()
    {
        myTransform = transform;
        // From here on these fields hold negative z positions, not positive distances; the zoom
        // logic below assumes that sign.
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
            myShu = player.GetComponent<Shu>();
        }
    }

    void FixedUpdate()
    {
        // Until both the player and its Shu are found, each tick only searches and returns, so the
        // camera first moves one tick after the player appears.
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

        // Straight-line distance from the player to the sampled surface point.
        distanceToGround = (myShu.MyTransform.position - surfacePoint).magnitude;

        // The cap bounds both the back-off offset and the zoom: with the default 40, a height of
        // 100 is treated as 40.
        if (distanceToGround > heightToStopZoom)
        {
            distanceToGround = heightToStopZoom;
        }

        // Viewport y runs from 0 to 1 up the screen, so 0.25 targets a point a quarter of a screen
        // above the player. The z component keeps the player's depth, so converting back lands at
        // that depth.
        cameraOffset = characterCamera.WorldToViewportPoint(player.transform.position);
        cameraOffset += new Vector3(0, cameraOffsetFactor, 0);
        cameraOffset = characterCamera.ViewportToWorldPoint(cameraOffset);

        // Rotating (0, height, 0) by the camera's rotation moves the target along the camera's own
        // up axis.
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

        // The zoom works on the camera's world z, whatever the camera's rotation.
        currentZoom = characterCamera.transform.position.z;

        // Same height and speed choice as the orthographic cameras, but on negative z: the
        // speeding value of -160 sits farther back than the starting -50.
        if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude >= speedToZoomAt)
        {
            desiredZoom = distForSpeeding;

            startTime = 0.0f;
        }
        else if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude < speedToZoomAt)
        {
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
            // Example: a height of 20 gives -50 - 60 = -110; at the cap of 40 the target reaches
            // -170.
            desiredZoom = startCameraDist - (distanceToGround * 3.0f);
        }
        else
        {
            desiredZoom = startCameraDist;
        }

        // Only z is damped; x and y are written back unchanged.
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
            characterCamera.fieldOfView = ultraZoomFOV;
        }
        else if (distanceToGround < ultraZoomHeight - 25.0f)
        {
            // Between ultraZoomHeight minus 25 and ultraZoomHeight neither branch runs, so the
            // field of view keeps its last value instead of flickering at a single threshold.
            characterCamera.fieldOfView = fieldOfView;
        }
    }
}
