/*
 * After the updates each frame, moves the object onto the planet surface sampled near it whenever
 * it is closer to the planet centre than that surface point; with no planet found, it disables
 * itself.
 */
using UnityEngine;

public class StayAbovePlanet : MonoBehaviour
{
	private Transform myTransform;
	private PlanetInstance thePlanet;

	void Start ()
	{
		myTransform = transform;
		thePlanet = FindObjectOfType(typeof(PlanetInstance)) as PlanetInstance;
		if (thePlanet == null)
		{
			Debug.LogWarning(gameObject.name + ": No planet found. Will disable self.");
			enabled = false;
			return;
		}
	}
	
	void LateUpdate ()
	{
		Vector3 distanceVector = myTransform.position - thePlanet.MyTransform.position;
		Vector3 surfaceHeightNearMe = thePlanet.SampleSurfacePointWorld(myTransform.position);
		Vector3 surfaceVectorNearMe = myTransform.position - surfaceHeightNearMe;
		float surfaceDistNearMe = (surfaceHeightNearMe - thePlanet.MyTransform.position).magnitude;
		if (distanceVector.magnitude < surfaceDistNearMe)
		{
			// Subtracting the offset from the surface point places the object exactly on that
			// point.
			myTransform.position -= surfaceVectorNearMe;
		}
	}
}
