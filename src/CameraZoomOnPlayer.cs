using UnityEngine;

//=========================================================
// CameraZoomOnPlayer
//  - apply on a child of the Camera Pivot
//  - used with Native Camera Mode
//  - perform a z-zoomOffset in and out from the player
//  - prevents backing into zoom when farther away from a planet unless player is moving fast 
//    and is rethinking where they are going
//=========================================================

public class CameraZoomOnPlayer : MonoBehaviour
{
    private Transform cameraBackAndForth;       // child of pivot setting z-coorid camera ball view

    private GameObject playerObj;               // game object of player
    private Transform player;                   // transform of player
    private Folk myShu;

    private float currentZoom, desiredZoom;     // z-offset & desired offset based on slow/fast
    private float currentZoomVelocity;          // reference velocity for SmoothDamp
    private float distanceToGround;             // distance to the planet surface
    private float startTime;                    // synch to identify when kicking off a delay

    //---------------

    // the distance between the camera and Shu -- backing up or in on the real z-axis
    public float startCameraDist = 20.0f;   

    // float that sets the ease in Mathf.SmoothDamp -- a lower number is naturally more smooth
    // and the opposite is true, higher numbers overcoming any hiccupy movement
    public float zoomSmoothTime = 1.0f;

    // the max speed at which the camera will try to catch up to Shu at
    public float zoomSpeedMax = 15.0f;

    // the distance beneath which the camera regards the player and zooms in based on slow/fast
    public float heightToStartZoom = 30.0f;

    // the height above which the measured distance to the ground is capped
    public float heightToStopZoom = 40.0f;

    // the speed at which Shu needs to be at for the camera to scale in
    public float speedToZoomAt = 15.0f;     

    // the distance behind the player for absent zoom, but when the player is moving zoom correction kicks in
    public float distForSpeeding = 25.0f;

    // the delay taken to get back to normal zoom of startCameraDist
    public float delayForStoppedZoomIn = 2.0f;

    //---------------------------------------------------------

    private void Start()
    {
        cameraBackAndForth = transform;

        // Both distances are negated once here so they can be used directly as z positions behind
        // the player; this must not run again.
        startCameraDist = -startCameraDist;
        distForSpeeding = -distForSpeeding;
    }

    //---------------------------------------------------------

    private void FixedUpdate()
    {
        if (playerObj == null)
        {
            FindPlayer();
            return;
        }

        WorldInstance nearestWorld = Universe.FindNearestWorldInstance(player.position);
        PlanetInstance nearestPI = PlanetInstance.FindNearestPlanetInstance(player.position);
        
        Vector3 surfacePoint = (nearestPI != null) ? nearestPI.SampleSurfacePointWorld(player.position) : Vector3.zero;
        // A world surface takes priority over a planet instance, and if neither exists the height
        // is measured from the origin.
        surfacePoint = (nearestWorld != null) ? nearestWorld.SampleSurfacePointWorld(player.position) : surfacePoint;

        distanceToGround = (player.position - surfacePoint).magnitude;

        if(distanceToGround > heightToStopZoom)
        {
            // The height is capped at heightToStopZoom, which limits the far zoom to
            // startCameraDist − 40×3.5 = −160.
            distanceToGround = heightToStopZoom;
        }

        // The smoothing starts from local z, the z it is written back to.
        currentZoom = cameraBackAndForth.localPosition.z;

        // Setting Desired Zoom is Based on Slow/Fast

        // certain distance + fast speed = far back zoom
        if (distanceToGround < heightToStartZoom)
        {
            if (myShu.rigidbody.velocity.magnitude >= speedToZoomAt)
            {
                desiredZoom = distForSpeeding;

                // A zero startTime means no slow-down has been timed yet; going fast again
                // restarts the delay.
                startTime = 0.0f;
            }
            // certain distance + slow speed = zoom communal until delay from when slow could begin to zoom in
            else if(myShu.rigidbody.velocity.magnitude < speedToZoomAt)
            {
                // first zoom in, the tiniest bit
                if(startTime == 0.0f) 
                {
                    startTime = Time.time;
                    desiredZoom = distForSpeeding;
                }
                // second zoom in, all the way from tiny to common close, after a delay
                else if (Time.time - startTime >= delayForStoppedZoomIn  && distanceToGround < 2.0f)
                {
                    desiredZoom = startCameraDist;
                }
            }
        }
        // distance away + any speed = real life distance
        else if(distanceToGround >= heightToStartZoom)
        {
            // Far from the ground the camera backs off with height; for example, with the default
            // of −20 and a height of 35, the zoom is −20 − 122.5 = −142.5.
            desiredZoom = startCameraDist - (distanceToGround * 3.5f);
        }
        // certain distance + fast speed = back off a bit -- different if moving or not
        else
        {
            desiredZoom = startCameraDist;
        }

        cameraBackAndForth.localPosition = new Vector3(cameraBackAndForth.localPosition.x,
                                                       cameraBackAndForth.localPosition.y,
                                                       Mathf.SmoothDamp(currentZoom, desiredZoom,
                                                                        ref currentZoomVelocity,
                                                                        zoomSmoothTime, zoomSpeedMax, 
                                                                        Time.fixedDeltaTime));
    }

    //---------------------------------------------------------

    private void FindPlayer()
    {
        playerObj = GameObject.FindGameObjectWithTag("Player");

        if (playerObj != null)
        {
            player = playerObj.transform;
            myShu = playerObj.GetComponent<Folk>();
        }
    }

    //---------------------------------------------------------

    public float GetDistanceToGround()
    {
        return distanceToGround;
    }

    //---------------------------------------------------------
}
