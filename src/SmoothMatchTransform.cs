/*
 * Each frame moves this transform toward a target. Position and scale ease with SmoothDamp, and
 * rotation slerps by a fraction scaled by frame time.
 */
using UnityEngine;

public class SmoothMatchTransform : MonoBehaviour {

	public Transform targetTransform;
	
	public float linearSmoothTime = .03f;
	public float scaleSmoothTime = .05f;

	public float rotFactor = 10f;
	
	/// <summary>
	/// SmoothDamp reads and updates these velocities by ref each frame, so they must persist
	/// between frames.
	/// </summary>
	Vector3 currentLinVel;
	Vector3 currentScaleVel;

	
	Transform myTransform;



	// Use this for initialization
	void Start () {
		
		myTransform= transform;

	}
	
	// Update is called once per frame
	void Update () {
		
		myTransform.position = Vector3.SmoothDamp(myTransform.position,targetTransform.position,ref currentLinVel,linearSmoothTime);
		
		myTransform.localScale = Vector3.SmoothDamp(myTransform.localScale,targetTransform.localScale,ref currentScaleVel,scaleSmoothTime);
		
		// With rotFactor 10 at 60 fps, the fraction is about 0.17 per frame; Slerp clamps it at 1,
		// so a long frame snaps straight to the target.
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation,targetTransform.rotation,rotFactor*Time.deltaTime);
		

	}
}
