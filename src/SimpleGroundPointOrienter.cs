/*
 * Each frame turns the object a fifth of the way toward a rotation whose up axis points away from
 * the target ground point, so it settles gradually.
 */
using UnityEngine;

public class SimpleGroundPointOrienter : MonoBehaviour
{
	public Transform targetGroundPoint;

	private Transform myTransform;

	void Start()
	{
		myTransform = transform;
	}

	void Update()
	{
		Vector3 offset = (myTransform.position - targetGroundPoint.position).normalized;
		Quaternion upToOffset = Quaternion.FromToRotation(myTransform.up, offset);
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, upToOffset * myTransform.rotation, 0.2f);
	}
}
