using UnityEngine;

//=========================================================
// CameraFramePlayer
//  - apply on a child of the Camera Pivot
//  - keeps the player's ShuGlow it seems at a constant angle on screen
//=========================================================

public class CameraFramePlayer : MonoBehaviour
{
    private Transform cameraFraming;        // transform of the camera's pivot for Z-offset
    public Camera cameraRef;      // the main Camera's native camera component
    private GameObject playerObj;           // the Player game object
    private Transform player;               // the player's transform
    
    private Folk myShu;                     // script

    private Vector3 cameraOffset;           // position of player relative to this camera
    private Vector3 followVelocity;         // for SmoothDamp call

    private float distanceToGround;

    private float localOffsetMag;
    private Vector3 localOffset;
    private bool isOffsetOff;

    //---------------

    // think of this as the scalar of the player's +/- Y aspect pos on screen
    public float cameraOffsetFactor = 0.25f;

    // the max speed that the camera will try to follow at -- smoothen the speed at which it might be set outside this
    public float followSpeedMax = 100.0f;

    // high value slows, low value speeds
    public float followSmoothTime = 0.5f;

    public float followHeightThreshold = 15.0f;

    //---------------------------------------------------------

    private void Start()
    {
        cameraFraming = transform;
    }

    //---------------------------------------------------------

    private void FixedUpdate()
    {
        if (playerObj == null)
        {
            FindPlayer();
            return;
        }

        distanceToGround = myShu.DistanceOffWorldSurface;

        if (isOffsetOff)
        {
            PositionOnPlayer();
        }
        else
        {
            FindOffset();
        }

       cameraFraming.localPosition = Vector3.SmoothDamp(cameraFraming.localPosition, localOffset,
                                                         ref followVelocity, followSmoothTime, 
                                                         followSpeedMax, Time.fixedDeltaTime);
    }

    //---------------------------------------------------------

    // should be called just after the planet switching is confirmed in the switcher's Update function
    public void ForceCorrect()
    {
        if (player != null)
        {
            distanceToGround = myShu.DistanceOffWorldSurface;

            if (isOffsetOff)
            {
                PositionOnPlayer();
            }
            else
            {
                FindOffset();
            }

            cameraFraming.localPosition = localOffset;
        }
    }

    //---------------------------------------------------------

    private void FindOffset()
    {
        // The player is shifted up by cameraOffsetFactor in viewport units, and the world distance
        // of that shift becomes the local upward offset; for example, 0.25 moves the player a
        // quarter of the screen height.
        cameraOffset = cameraRef.WorldToViewportPoint(player.position);

        cameraOffset += new Vector3(0.0f, cameraOffsetFactor, 0.0f);    // offset Y?
        cameraOffset = cameraRef.ViewportToWorldPoint(cameraOffset);      // Z will be child of nearest planet

        localOffsetMag = (player.position - cameraOffset).magnitude;

        localOffset = Vector3.up * localOffsetMag;

        // Above followHeightThreshold the camera also rises by the extra height; for example, a
        // height of 20 with a threshold of 15 adds 5.
        if(distanceToGround > followHeightThreshold)
        {
            localOffset += new Vector3(0.0f, distanceToGround - followHeightThreshold, 0.0f);
        }
    }

    //---------------------------------------------------------

    // used to make the camera rotation freed up from a rotated up-down translation 
    // relative to the player's position -- so it lines up with the up vector
    private void PositionOnPlayer()
    {
        localOffset = Vector3.up * distanceToGround;
    }

    //---------------------------------------------------------

    public void TurnOffOffset()
    {
        isOffsetOff = true;
    }

    //---------------------------------------------------------

    public void TurnOnOffset()
    {
        isOffsetOff = false;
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
