/*
 * Applies the shared screen gravity each physics step as a mass-independent acceleration on a
 * Rigidbody, scaled by gravityInfluence.
 */
using UnityEngine;

public class AccelGrav2DRigidbody : MonoBehaviour {
	
	public Rigidbody theRigidbody;
	public float gravityInfluence = 1f;
	
	void Start () {
		if (theRigidbody == null) {
			theRigidbody = gameObject.rigidbody;
		}
	}
	
	void FixedUpdate () {
		// Skips the force when no Rigidbody was assigned or found on this object.
		if (theRigidbody) {
			theRigidbody.AddForce (
				Accelerometer2DGravity.screenGravity*gravityInfluence,
				ForceMode.Acceleration);
		}
	}
}
