/*
 * Shakes the main camera with iTween and plays this object's audio when the player's Shu slows by
 * at least speedChangeToShakeAt between frames. Update finds the camera first and then the player,
 * and skips a frame for each one that is missing.
 */
using UnityEngine; 
using System.Collections;

public class BignessShakeCamera : MonoBehaviour 
{
	public float xShake = 0.1f;
	public float yShake = 0.1f;
	public float shakeTime = 1f;
	public float speedChangeToShakeAt = 10f; 
	
	private Vector3 shakeAmount; 
	private Hashtable shakeHT; 
	
	private GameObject cameraRef;
	private Shu myShu; 
	
	private float speedLastFrame; 
	
	void Start()
	{
		cameraRef = GameObject.FindGameObjectWithTag("MainCamera"); 
		
		// The shake settings are built once here, so later changes to xShake, yShake or shakeTime
		// have no effect.
		shakeAmount = new Vector3(xShake, yShake, 0f); 
		
		shakeHT = new Hashtable(); 
		shakeHT.Add ("amount", shakeAmount); 
		shakeHT.Add ("islocal", true); 
		shakeHT.Add ("time", shakeTime); 
	}
	
	void Update()
	{
		if(cameraRef == null)
		{
			FindCamera(); 
			return; 
		}
		
		if(myShu == null)
		{
			FindPlayer(); 
			return; 
		}
		
		// Only a drop counts: going from 25 to 14 gives 11, which shakes at the default 10, while
		// speeding up gives a negative difference.
		if(speedLastFrame - myShu.rigidbody.velocity.magnitude >= speedChangeToShakeAt)
		{
			iTween.ShakePosition(cameraRef, shakeHT); 
			
			audio.Play ();
		}
		
		speedLastFrame = myShu.rigidbody.velocity.magnitude; 
	}
	
	void FindCamera()
	{
		cameraRef = GameObject.FindGameObjectWithTag("MainCamera"); 
	}
	
	void FindPlayer()
	{
		GameObject playerRef = GameObject.FindGameObjectWithTag("Player");
		
		if(playerRef != null)
		{
			myShu = playerRef.GetComponent<Shu>();
		}
	}
}
