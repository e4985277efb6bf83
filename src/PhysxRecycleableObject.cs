using UnityEngine;

/// <summary>
/// A recycled item that moves under physics.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class PhysxRecycleableObject : RecycleableItem {

	public Rigidbody RigidBody {
		get { return rigidbody; }
	}
}
