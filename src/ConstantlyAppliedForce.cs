using UnityEngine;

/// <summary>
/// Pushes its rigidbody with force, in world space, every physics step.
/// </summary>
[RequireComponent (typeof (Rigidbody))]
public class ConstantlyAppliedForce : MonoBehaviour {

	public Vector3 force;

	void FixedUpdate () {
		rigidbody.AddForce(force);
	}
}
