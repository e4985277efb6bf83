using UnityEngine;

/// <summary>
/// Pulls its rigidbody toward the centre of the nearest CustoGravSource, at that source's
/// acceleration times gravMultiplier.
/// </summary>
[RequireComponent (typeof (Rigidbody))]
public class CustoGravObject : MonoBehaviour {

	public float gravMultiplier = 1f;

	Rigidbody myRigidbody;

	void Awake () {
		myRigidbody = rigidbody;
	}

	void FixedUpdate () {
		CustoGravSource source = CustoGravSource.FindNearestGravSource(myRigidbody.position);
		if (source == null) {
			return;
		}
		Vector3 down = (source.MyTransform.position - myRigidbody.position).normalized;
		myRigidbody.AddForce(down * source.accelerationDueToGrav * gravMultiplier, ForceMode.Acceleration);
	}
}
