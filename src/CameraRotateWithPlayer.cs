using UnityEngine;

//=========================================================
// CameraRotateWithPlayer
//  - apply on a child of the Camera Pivot
//  - used with Touch Camera mode
//=========================================================

public class CameraRotateWithPlayer : MonoBehaviour
{
    private Transform cameraPivot;      // parent transform
    private GameObject playerObj;       // the player
    private Transform player;           // the player's transform

    //---------------

    // float that sets the ease in Quaternion.Slerp -- a lower number is naturally more smooth
    // and the opposite is true, higher numbers overcoming any hiccupy movement
    public float followSmoothTime = 0.01f;

    //---------------------------------------------------------

    private void Start()
    {
        cameraPivot = transform;
    }

    //---------------------------------------------------------

    private void FixedUpdate()
    {
        if(player == null)
        {
            FindPlayer();
            return;
        }

        // vector from the camera pivot to the player
        Vector3 diff = player.position - cameraPivot.position;

        // this slightly misuses the Vector3.Angle function but since we're just using the 2-arg one you don't have to
        // worry about it -- it's still accurate in the 2D plane depite the heading
        // it measures the angle from the up vector which is about what we want
        float tilt = Vector3.Angle(Vector3.up, diff);
        tilt *= ((diff.x > 0.0f) ? -1.0f : 1.0f);           // inverts sign when to the right of up vector

        // followSmoothTime is a per-step Slerp fraction and not a time: 0.01 closes 1% of the
        // remaining angle each physics step.
        cameraPivot.localRotation = Quaternion.Slerp(cameraPivot.localRotation,
                                                    Quaternion.Euler(0.0f, 0.0f, tilt),
                                                    followSmoothTime);
    }

    //---------------------------------------------------------

    // should be called just after the planet switching is confirmed in the switcher's Update function
    public void ForceCorrect()
    {
        if (player != null)
        {
            Vector3 diff = player.position - cameraPivot.position;

            float tilt = Vector3.Angle(Vector3.up, diff);
            tilt *= ((diff.x > 0.0f) ? -1.0f : 1.0f);           // inverts sign when to the right of up vector

            cameraPivot.localRotation = Quaternion.Euler(0.0f, 0.0f, tilt);
        }
    }

    //---------------------------------------------------------

    private void FindPlayer()
    {
        playerObj = GameObject.FindGameObjectWithTag("Player");

        if (playerObj != null)
        {
            player = playerObj.transform;
        }
    }

    //---------------------------------------------------------
}
