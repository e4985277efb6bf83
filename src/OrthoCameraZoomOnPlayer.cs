using UnityEngine;

//=========================================================
// OrthoCameraZoomOnPlayer
//  - zooms the orthographic camera in and out based on the
//    player's height and speed
//  - used with Native Camera Mode (2D Shuttle Theme)
//=========================================================

public class OrthoCameraZoomOnPlayer : MonoBehaviour
{
    public Camera cameraRef;                    // reference to camera component

    private GameObject playerObj;               // game object of player
    private Transform player;                   // transform of player
    private Folk myShu;

    private float desiredZoom;                  // z-offset & desired offset based on slow/fast
    private float currentZoomVelocity;          // reference velocity for SmoothDamp
    private float distanceToGround;             // distance to the planet surface
    private float startTime;                    // synch to identify when kicking off a delay

    private bool forceZoomIn;                   // used for when toggling to touch camera

    //---------------

    // the min zoom supported in orthographic mode, below this value the camera will clip
    public float minOrthPossible = 5.0f;

    // the maximum allowed zoom for the camera
    public float maxOrthPossible = 25.0f;

    // the speed at which Shu needs to be at for the camera to scale in
    public float speedToZoomAt = 15.0f;

    // value to zoom out to for speeding and or starting play
    public float orthForSpeeding = 10.0f;

    // float that sets the ease in Mathf.SmoothDamp -- a lower number is naturally more smooth
    // and the opposite is true, higher numbers overcoming any hiccupy movement
    public float zoomSmoothTime = 1.0f;

    // the max speed at which the camera will try to catch up to Shu at
    public float zoomSpeedMax = 15.0f;

    // the distance beneath which the camera regards the player and zooms in based on slow/fast
    public float heightToStartZoom = 30.0f;

    // apply the delay threshold before zooming way in
    public bool doStoppedZoomIn = true;

    // the delay taken to get back to normal zoom
    public float delayForStoppedZoomIn = 2.0f;

    //---------------------------------------------------------

    private void FixedUpdate()
    {
        if (playerObj == null)
        {
            FindPlayer();
            return;
        }

        if(forceZoomIn)
        {
            // A forced zoom-in holds at 1.25 times the minimum size; for example, 5 becomes 6.25.
            desiredZoom = minOrthPossible * 1.25f;
        }
        else
        {
            FindZoom();
        }

        cameraRef.orthographicSize = Mathf.SmoothDamp(cameraRef.orthographicSize, desiredZoom,
                                                        ref currentZoomVelocity, 
                                                        zoomSmoothTime, zoomSpeedMax, 
                                                        Time.fixedDeltaTime);
    }

    //---------------------------------------------------------

    private void FindZoom()
    {
        // With no rigidbody, speed cannot be read, so the camera stays fully zoomed out.
        if (myShu.rigidbody == null)
        {
            desiredZoom = maxOrthPossible;
            return;
        }

        distanceToGround = myShu.DistanceOffWorldSurface;

        // Setting Desired Zoom is Based on Slow/Fast

        // certain distance + fast speed = far zoom out
        if (distanceToGround < heightToStartZoom)
        {
            if (myShu.rigidbody.velocity.magnitude >= speedToZoomAt)
            {
                desiredZoom = orthForSpeeding;

                startTime = 0.0f;
            }
            // certain distance + slow speed = zoom communal until delay from when slow could begin to zoom in
            else if (myShu.rigidbody.velocity.magnitude < speedToZoomAt)
            {
                // short circuit evaluation to start game zoomed in
                if (Time.time - 1 < 0.0f)
                {
                    desiredZoom = minOrthPossible;
                }

                // first zoom in, the tiniest bit
                if (startTime == 0.0f)
                {
                    startTime = Time.time;
                    desiredZoom = orthForSpeeding;
                }
                // second zoom in, all the way from tiny to common close, after a delay
                // optimised to only apply the second test to stop at first test 
                // succeeding and that way there's no framerate slowdown
                else if (doStoppedZoomIn && Time.time - startTime >= delayForStoppedZoomIn && distanceToGround < 2.0f)
                {
                    desiredZoom = minOrthPossible;
                }
            }
        }
        // distance away + any speed = real life distance
        else if (distanceToGround >= heightToStartZoom)
        {
            // Far from the ground the size grows one for one with height and is then capped at
            // maxOrthPossible; for example, a height of 30 gives 35, capped to 25.
            desiredZoom = minOrthPossible + distanceToGround;   // not exact, but close so it doesn't break camera
        }
        // certain distance + fast speed = back off a bit -- different if moving or not
        else
        {
            desiredZoom = minOrthPossible;
        }

        // don't zoom out crazy high
        if (desiredZoom > maxOrthPossible)
        {
            desiredZoom = maxOrthPossible;
        }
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

    public void SetDesiredZoomToMinAllowable()
    {
        forceZoomIn = true;
    }

    //---------------------------------------------------------

    public void SetDesiredZoomToZoomForSpeeding()
    {
        forceZoomIn = false;
    }

    //---------------------------------------------------------

    public float GetDistanceToGround()
    {
        return distanceToGround;
    }
}
