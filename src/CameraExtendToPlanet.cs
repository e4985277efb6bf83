using UnityEngine;

//=========================================================
// CameraExtendToPlanet
//  - apply on a child of the Camera Pivot
//  - moves the camera up and down based on player
//    distance from the ground
//=========================================================

public class CameraExtendToPlanet : MonoBehaviour
{
    private Transform cameraUpAndDown;      // self
    private Transform cameraPivot;          // the rotator for the cam pivot
    private GameObject playerObj;           // the Player GameObject
    private Transform player;               // transform of the player obj
    private Folk myShu;                     // folk script

    private Vector3 followVelocity;         // used in smoothDamp call

    //---------------

    // the max speed that the camera will try to follow at -- smoothen the speed at which it might be set outside this
    public float followSpeedMax = 100.0f;

    // high value slows, low value speeds
    public float followSmoothTime = 0.5f;

    //---------------------------------------------------------

    private void Start()
    {
        cameraUpAndDown = transform;
        cameraPivot = GameObject.Find("Pivot").transform;
    }

    //---------------------------------------------------------

    private void FixedUpdate()
    {
        // The player may not exist yet; lookups are retried every physics step and no movement
        // happens until one succeeds.
        if(player == null)
        {
            FindPlayer();
            return;
        }

        // space occupied by U P A N D D O W N
        Vector3 extendBy = Vector3.up * ((cameraPivot.position - myShu.transform.position).magnitude
                         - myShu.DistanceOffWorldSurface);

        // make pitch frame proportional to controls/orientation
        if(GameState.inputMode != GameState.InputMode.ShuControl)
        {
            // Outside player control a fixed 2 s smooth time makes the camera drift more slowly
            // than during normal play.
            cameraUpAndDown.localPosition = Vector3.SmoothDamp(cameraUpAndDown.localPosition, extendBy,
                                                                ref followVelocity, 2.0f, 
                                                                followSpeedMax, Time.fixedDeltaTime);
        }
        else      // player control
        {
            cameraUpAndDown.localPosition = Vector3.SmoothDamp(cameraUpAndDown.localPosition, extendBy,
                                                                ref followVelocity, followSmoothTime, 
                                                                followSpeedMax, Time.fixedDeltaTime);
        }
                                                            
    }

    //---------------------------------------------------------

    // should be called just after the planet switching is confirmed in the switcher's Update function
    public void ForceCorrect()
    {
        if (player != null)
        {
            Vector3 extendBy = Vector3.up * ((cameraPivot.position - myShu.transform.position).magnitude
                             - myShu.DistanceOffWorldSurface);

            // It snaps without smoothing so the camera does not sweep across space after the pivot
            // jumps to a new planet.
            cameraUpAndDown.localPosition = extendBy;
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
}
