/*
 * Orthographic follow camera for the object tagged Player. Each physics tick it smooth-damps its
 * own position toward the player. While the player's rigidbody is faster than speedToZoomAt, the
 * camera widens in fixed steps up to about maxOrthSize. Once the player has stayed slow for
 * delayBeforeZoomIn seconds, the camera narrows back toward startOrthSize. The player is looked up
 * once, in Start.
 */
using UnityEngine;

public class ShuCamera : MonoBehaviour
{
    GameObject player;
    Transform transformToStickWith;
    public Camera characterCamera;
    Transform myTransform;

    public float followSpeedMax = 5.0f;
    public float followSmoothTime = 1.0f;
    public float startOrthSize = 15.0f;
    public float maxOrthSize = 25.0f;
    public float speedToZoomAt = 20.0f;
    public float zoomOutFactor = 0.1f;
    public float zoomInFactor = 0.1f;
    public float delayBeforeZoomIn = 2.0f;

    Vector3 followVelocity;
    float startTime;

    void Start()
    {
        // This is the only lookup; FixedUpdate never searches again.
        player = GameObject.FindGameObjectWithTag("Player");
        transformToStickWith = player.transform;
        myTransform = transform;
    }

    void FixedUpdate()
    {
        if (transformToStickWith == null)
        {
            Debug.LogWarning("There is no Player tag in the scene...so the camera doesn't know what to look at.");
            return;
        }

        if (player.rigidbody == null)
        {
            Debug.LogWarning("The Player object has no rigid body...and that isn't much use to us is it?");
            return;
        }

        myTransform.position = Vector3.SmoothDamp
                            (
                                myTransform.position, 
                                transformToStickWith.position,
                                ref followVelocity,
                                followSmoothTime,
                                followSpeedMax,
                                Time.fixedDeltaTime
                            );
        // Steps are applied per physics tick, not scaled by time: at 50 ticks per second a
        // zoomOutFactor of 0.1 grows the size by 5 per second. The last step can pass maxOrthSize
        // by up to one factor.
        if (transformToStickWith.rigidbody.velocity.magnitude > speedToZoomAt)
        {
            if (characterCamera.orthographicSize < maxOrthSize)
            {
                characterCamera.orthographicSize += zoomOutFactor;
            }

            // Zero means no slow period is being timed, so the next slow tick starts a fresh
            // delay.
            startTime = 0.0f;
        }
        else
        {
            if (startTime == 0.0f)
            {
                startTime = Time.time;
            }

            // Example: slow since t = 10 with a delay of 2, shrinking starts at t = 12 and
            // continues each tick while the size is above startOrthSize.
            if (characterCamera.orthographicSize > startOrthSize && Time.time - startTime >= delayBeforeZoomIn)
            {
                characterCamera.orthographicSize -= zoomInFactor;
            }
        }
    }
}
