/*
 * Each ascent update sets this object's local rotation to the device's orientation as reported by
 * MotionHelper.
 */
using UnityEngine;

public class DeviceOrientationCopier : DependentMonoBehaviour {

	private Transform myTransform;

	void Start () {
		myTransform = transform;
	}
	
	public override void DescentUpdate () {

	}
	
	public override void AscentUpdate () {
		myTransform.localRotation = MotionHelper.DeviceRotationBestOriented();
	}
}
