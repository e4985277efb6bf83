using UnityEngine;

public class TestWorldPointSample : MonoBehaviour
{

	public Transform mainObj;
	public PlanetInstance sphere;

	private Transform myTransform;

	// Use this for initialization
	void Start()
	{

		myTransform = transform;
	}

    // Update is called once per frame
	void Update()
	{
		// Snaps this object to the surface point beneath mainObj each frame.
		myTransform.position = sphere.SampleSurfacePointWorld(mainObj.position);
	}
}
