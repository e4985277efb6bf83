/*
 * Ping-pongs curTwistT between 0 and 1 at half a unit per second, and maps it through SmoothStep
 * to a z rotation between minTwist and maxTwist.
 */
using UnityEngine;

public class PlantBitTwister : MonoBehaviour 
{
	public Transform theTransform;

	float currentTwist;
	public float curTwistT = 1f;
	public float minTwist = -3f;
	public float maxTwist = 3f;

	float twistRate = 0.5f;

	bool increase = true;

	public void Animate()
	{
		if ( !gameObject.activeInHierarchy)
			return;

		if ( increase )
		{
			curTwistT += twistRate * Time.deltaTime;
			
			if ( curTwistT >= 1f )
			{
				increase = false;
			}

		}
		else
		{
			curTwistT -= twistRate * Time.deltaTime;
			
			if ( curTwistT <= 0f )
			{
				increase = true;
			}
		}

		// SmoothStep clamps t, so a small overshoot past 0 or 1 does no harm.
		currentTwist =  Mathf.SmoothStep(  minTwist , maxTwist, curTwistT);

		theTransform.localRotation = Quaternion.Euler(0,0,currentTwist);
	}
}
