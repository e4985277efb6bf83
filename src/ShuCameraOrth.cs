/*
 * Orthographic follow camera for a Shu player. Each physics tick it damps its position toward the
 * player and raycasts from the player along its last down direction to measure height above the
 * ground. It picks a target orthographic size from that height and the player's speed, then damps
 * the camera's size toward the target. The player is searched for by tag until found. Releasing C
 * toggles an OnGUI readout of speed and ground distance.
 */
using UnityEngine;
using RootMotion;

public class ShuCameraOrth : MonoBehaviour
{
	GameObject player;
	Transform transformToStickWith;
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
	/// SmoothDamp velocity state; it must persist between ticks for the motion to stay continuous.
	/// </summary>
	Vector3 followVelocity;
	float currentZoom;
	float desiredZoom;
	float currentZoomVelocity;
	Ray r;
	/// <summary>
	/// When the raycast hits nothing, this keeps its previous value, so the zoom logic uses the
	/// last known height.
	/// </summary>
	float distanceToGround;

	/// <summary>
	/// Time the player became slow near the ground; zero means no slow period is being timed.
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
		// Retries the tag search on every tick until a Player exists, logging a warning each time
		// it fails.
		if(transformToStickWith == null)
		{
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
		
		r = new Ray(transformToStickWith.position, -myShu.LastUpVector);
		
		RaycastHit h;
		
        if (Physics.Raycast(r, out h))
        {
            distanceToGround = h.distance;
        }

        // Damping starts from the camera's actual size, so changes made elsewhere are picked up.
        currentZoom = characterCamera.orthographicSize;

        // Near the ground and fast: hold the wide speeding size and cancel any running slow timer.
        if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude >= speedToZoomAt)
        {
            desiredZoom = orthForSpeeding;

            startTime = 0.0f;
        }
        else if (distanceToGround < heightToStartZoom && myShu.rigidbody.velocity.magnitude < speedToZoomAt)
        {
            // On the first slow tick the wide size is kept and the timer starts. After
            // delayForStoppedZoomIn seconds the target drops to startOrthSize; in between,
            // desiredZoom keeps its last value.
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
            // High up, the size grows one unit per unit of height: startOrthSize 15 and a height
            // of 12 give a target of 27.
            desiredZoom = startOrthSize + (distanceToGround * 1.0f);
        }
        else
        {
            desiredZoom = startOrthSize;  
        }
		
		// zoomSpeedMax caps how fast the size can change, so even a large jump in target eases in.
		characterCamera.orthographicSize = Mathf.SmoothDamp
		                                      (
					                              currentZoom, 
					                              desiredZoom,
					                              ref currentZoomVelocity,
					                              zoomSmoothTime,
					                              zoomSpeedMax,
					                              Time.fixedDeltaTime
			                                  );

        // Toggles the overlay once per C release seen by a physics tick.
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
	/// N0 rounds each value to a whole number with group separators.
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
