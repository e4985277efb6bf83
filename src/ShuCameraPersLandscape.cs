/*
 * Landscape variant of the planet follow camera for a Shu player. It has the same per-tick flow as
 * the portrait one, with different defaults and a steeper height scale. The flow: measure the
 * capped height above the nearest planet surface, damp the rig toward a target placed above the
 * player on screen and backed off along the camera's up axis, damp the camera's world z toward a
 * target chosen from height and speed, and switch the field of view at large heights. Start
 * negates the distance settings into z values. A gizmo shows the last follow target.
 */
using UnityEngine;
using RootMotion;

public class ShuCameraPersLandscape : MonoBehaviour
{
    GameObject player;
    Transform transformToStickWith;
    Shu myShu;
    Transform myTransform;
    public Camera characterCamera;

    Vector3 cameraOffset;
    /// <summary>
    /// Added to viewport y, where 1 is a full screen height, so 3.5 places the target three and a
    /// half screens above the player.
    /// </summary>
    public float cameraOffsetFactor = 3.5f;    // how far from the top of the screen the player should be
    public float followSpeedMax = 100.0f;
    public float followSmoothTime = 0.01f;
    public float startCameraDist = 20f;
    public float zoomSmoothTime = 1.0f;
    public float zoomSpeedMax = 15.0f;
    public float heightToStartZoom = 30.0f;
    public float heightToStopZoom = 40.0f;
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

    void Start()
    {
        myTransform = transform;
        // After Start these fields hold negative z positions, -20 and -25 at the defaults.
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
        // Nothing moves until a Player tagged object with a Shu component is found; the tick that
        // finds it still returns early.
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

        distanceToGround = (myShu.MyTransform.position - surfacePoint).magnitude;

        // With a start height of 30 and a cap of 40, only heights from 30 to 40 change the zoom by
        // height.
        if (distanceToGround > heightToStopZoom)
        {
            distanceToGround = heightToStopZoom;
        }

        // The viewport z keeps the player's depth through the round trip, so only the on-screen
        // height changes.
        cameraOffset = characterCamera.WorldToViewportPoint(player.transform.position);
        cameraOffset += new Vector3(0, cameraOffsetFactor, 0);
        cameraOffset = characterCamera.ViewportToWorldPoint(cameraOffset);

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

        // The zoom acts on world z only, independent of the camera's rotation.
        currentZoom = characterCamera.transform.position.z;

        // Fast near the ground targets the speeding z of -25, slightly behind the starting -20,
        // and cancels the slow timer.
        if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude >= speedToZoomAt)
        {
            desiredZoom = distForSpeeding;

            startTime = 0.0f;
        }
        else if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude < speedToZoomAt)
        {
            // The first slow tick holds the speeding z and starts the timer; after
            // delayForStoppedZoomIn seconds the target returns to the start z.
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
            // Example: a height of 35 gives -20 - 122.5 = -142.5; at the cap of 40 the target
            // reaches -160.
            desiredZoom = startCameraDist - (distanceToGround * 3.5f);
        }
        else
        {
            desiredZoom = startCameraDist;
        }

        // zoomSpeedMax of 15 limits the z change to 15 units per second, so the pull-back takes
        // several seconds.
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
            // Between 25 and 50 neither branch runs, so the field of view keeps its last value.
            characterCamera.fieldOfView = fieldOfView;
        }
    }

    /// <summary>
    /// Draws the last follow target when the object is selected in the editor; it sits at the
    /// origin until a FixedUpdate has computed it.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawSphere(cameraOffset, 1.0f);
    }
}
