/*
 * Orthographic follow camera for a Shu player. Each physics tick it damps toward the tagged player
 * and raycasts along the player's last down direction for ground distance. It chooses a target
 * orthographic size from that distance and the player's speed and eases the camera's size toward
 * it. A C-key toggle shows a debug readout in OnGUI. The player is found lazily by tag.
 */
using UnityEngine;

public class ShuCameraPlus : MonoBehaviour
{
    GameObject player;
    Transform transformToStickWith;
    /// <summary>
    /// Supplies the down direction for the ray and the speed used to pick the zoom.
    /// </summary>
    Shu myShu;
    public Camera characterCamera;
    Transform myTransform;

    public float followSpeedMax = 5.0f;
    public float followSmoothTime = 1.0f;
    public float startOrthSize = 15.0f;
    public float zoomSmoothTime = 1.0f;
    public float zoomSpeedMax = 15.0f;
    public float heightToStartZoom = 10.0f;
    public float speedToZoomAt = 20.0f;
    public float orthForSpeeding = 25.0f;
    public float delayForStoppedZoomIn = 2.0f;

    /// <summary>
    /// Velocity states for the two SmoothDamp calls; they must survive between ticks.
    /// </summary>
    Vector3 followVelocity;
    float currentZoom;
    float desiredZoom;
    float currentZoomVelocity;
    Ray r;
    /// <summary>
    /// Keeps the last hit distance if a raycast misses, so a miss never resets the zoom choice.
    /// </summary>
    float distanceToGround;

    /// <summary>
    /// Zero means no slow period is being timed.
    /// </summary>
    float startTime;

    private bool enableDebug = false;
    
    void Start()
    {
        myTransform = transform;
    }
    
    void FindPlayer()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if(player != null)
        {
            transformToStickWith = player.transform;
            myShu = player.GetComponent<Shu>();
        }
        
    }
    
    void FixedUpdate()
    {
        if(transformToStickWith == null)
        {
            // Retried every tick until a Player exists; each failed tick logs a warning and skips
            // the rest.
            FindPlayer();
            
            if(transformToStickWith == null)
            {
                Debug.LogWarning("There is no Player tag in the scene...so the camera doesn't know what to look at.");
                return;
            }
        }
        
        if(player.rigidbody == null)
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
        
        // Casting opposite the player's last up vector measures height along the player's local
        // down, which suits a curved planet surface.
        r = new Ray(transformToStickWith.position, -myShu.LastUpVector);
        
        RaycastHit h;
        
        if (Physics.Raycast(r, out h))
        {
            distanceToGround = h.distance;
        }
        
        // Damping starts from the live size, so the camera eases from wherever it is.
        currentZoom = characterCamera.orthographicSize;
        
        // Fast and near the ground: keep the speeding size and cancel any running slow timer.
        if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude >= speedToZoomAt)
        {
            desiredZoom = orthForSpeeding;
            
            startTime = 0.0f;
        }
        else if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude < speedToZoomAt)
        {
            // The first slow tick holds the wide size and starts the timer. After
            // delayForStoppedZoomIn seconds, 2 by default, the target falls back to startOrthSize;
            // in between it keeps its last value.
            if (startTime == 0.0f)
            {
                startTime = Time.time;
                desiredZoom = orthForSpeeding;
            }
            else if (Time.time - startTime >= delayForStoppedZoomIn)
            {
                desiredZoom = startOrthSize;
            }
        }
        else if (distanceToGround >= heightToStartZoom)
        {
            // Example: startOrthSize 15 and a height of 10 give a target of 25; each extra unit of
            // height adds one unit of size.
            desiredZoom = startOrthSize + (distanceToGround * 1.0f);
        }
        else
        {
            desiredZoom = startOrthSize;  
        }
        
        // zoomSpeedMax of 15 caps how fast the size changes per second.
        characterCamera.orthographicSize = Mathf.SmoothDamp
                                              (
                                          currentZoom, 
                                          desiredZoom,
                                          ref currentZoomVelocity,
                                          zoomSmoothTime,
                                          zoomSpeedMax,
                                          Time.fixedDeltaTime
                                      );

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
    /// Values are shown rounded to whole numbers by the N0 format.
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
