using UnityEngine;

public class JustRotate : MonoBehaviour {

	public float rotateRate = 30f;
	
	public Vector3 axis = Vector3.forward;

	Transform myTransform;

	/// <summary>
	/// Grows without bound, so very long runs slowly lose float precision.
	/// </summary>
	float currentAngle ;
	
	// Use this for initialization
	void Start () {
		
		myTransform= transform;

	}
	
	// Update is called once per frame
	void Update () {
	
		currentAngle+= rotateRate*Time.deltaTime;

		// Sets the rotation absolutely, replacing any other local rotation on this object.
		myTransform.localRotation = Quaternion.AngleAxis(currentAngle,axis);

	}
}
