/*
 * Shows two corner sprites while the device is tilted past a minimum angle, then fades them. Start
 * copies that angle from an input component found by object name, and Update turns the
 * accelerometer reading into a signed angle. Past the threshold, alpha resets to 1 and the timer
 * restarts; after one second, or at once on an opposite tilt, alpha falls by 1/fadeOutTime per
 * second.
 */
using UnityEngine;

public class ShowCorner : MonoBehaviour 
{
		public UISprite sprite1;
		public UISprite sprite2;
		private FolkControllerHumanInput hi;
		public bool isForRightTilt = true;
		public float fadeOutTime = 1f;
		private float minAngle = 6f;
		private Transform myTransform;
		float timer = 0f;
		
		
		// Use this for initialization
		void Start () 
		{
				hi = GameObject.Find("Controller - Ball Human Input").GetComponent<FolkControllerHumanInput>();
				minAngle = hi.accelMinAngle;
		}
		
		// Update is called once per frame
		void Update () 
		{
				Vector3 acceleration = Vector3.Reflect(Input.acceleration, Vector3.back);
		Quaternion q = Quaternion.FromToRotation(acceleration, Vector3.down);
		float val = MathHelpers.AngleForceToPlusMinus180(q.eulerAngles.z);

		// is for right
		if( isForRightTilt )
		{
			// Right tilt means a negative angle here.
			if( val <= -minAngle )
			{
			timer = Time.time;
				sprite1.alpha = 1f;
				sprite2.alpha = 1f;
			}
		else if(Time.time - timer > 1.0f || val >= minAngle)
			{
				sprite1.alpha -= (1f / fadeOutTime) * Time.deltaTime;
				sprite2.alpha -= (1f / fadeOutTime) * Time.deltaTime;
			}
		// If for left
		}
		else
		{
			if( val >= minAngle )
			{
			timer = Time.time;
				sprite1.alpha = 1f;
				sprite2.alpha = 1f;
			}
		else if(Time.time - timer > 1.0f || val <= -minAngle)
			{
				sprite1.alpha -= (1f / fadeOutTime) * Time.deltaTime;
				sprite2.alpha -= (1f / fadeOutTime) * Time.deltaTime;
			}
		}
		}
}
