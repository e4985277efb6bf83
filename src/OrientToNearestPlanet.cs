using UnityEngine;

public class OrientToNearestPlanet : MonoBehaviour {

	private Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 point = myTransform.position;
		point.z = 0.0f;
		Vector3 axis = point - PlanetInstance.FindNearestPlanetInstance(point).MyTransform.position;
		axis.z = 0.0f;
		// Rotates about z only, so local up points away from the nearest planet's centre in the XY
		// plane. At least one tracked planet must exist.
		myTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, Vector3.Angle(Vector3.up, axis) * -Mathf.Sign(axis.x)));
	}
}
