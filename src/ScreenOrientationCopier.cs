/*
 * Each frame, sets this object's world rotation to the rotation for the current screen
 * orientation.
 */
using UnityEngine;

public class ScreenOrientationCopier : MonoBehaviour {
	
	private Transform myTransform;
	
	void Start () {
		myTransform = transform;
	}
	
	private void Update () {
		myTransform.rotation = OrientationTransformer.CurrentOrientationRotation ();
	}
}
