/*
 * Waits until a main camera exists, then spawns numOfStars recycled copies named after this object
 * at random points within starFieldRadiusMax. It then disables itself so the spawning happens only
 * once.
 */
using UnityEngine;

public class StarryNight : MonoBehaviour
{
	public int numOfStars = 50;
	public float starFieldRadiusMin = 200f;
	public float starFieldRadiusMax = 300f;

	private Camera theCam;

	private Transform myTransform;

	private bool spawned;
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;

	}

	// Update is called once per frame
	void Update ()
	{
		if (theCam == null)
		{
			theCam = Camera.main;
			return;
		}

		if (spawned == false)
		{
			DoSpawning();
			spawned = true;
			enabled = false;
		}
	}

	void DoSpawning()
	{
		for (int i = 0; i < numOfStars; i++)
		{
			Vector3 pos2D = Random.insideUnitCircle;
			float ang = Vector3.Angle(Vector3.up, pos2D.normalized);
			// Signing the unsigned angle by x makes each star's local up point away from the
			// centre.
			ang *= -Mathf.Sign(pos2D.x);

			RecyclingCentre.CreateNew(gameObject.name, 	pos2D*starFieldRadiusMax + myTransform.position,
			                          				Quaternion.Euler(0,0, ang));
		}
	}
}
