using UnityEngine;

/// <summary>
/// A recycled item that moves under physics. Its body is still when it is handed out again.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class PhysxRecycleableObject : RecycleableItem {

	public Rigidbody RigidBody {
		get { return rigidbody; }
	}

	void OnDisable ()
	{
		RigidBody.velocity = Vector3.zero;
		RigidBody.angularVelocity = Vector3.zero;
	}
}
