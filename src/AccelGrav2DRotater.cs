/*
 * Turns a pooled object about z so that its down direction follows the shared screen gravity.
 * OnStartUp resets the spin state and angles for each reuse, and Update eases toward the target
 * angle.
 */
using UnityEngine;

public class AccelGrav2DRotater : StartUpShutDownBehaviour {
	
	private float _currentRotSpeed;
	public float smoothTime = 2f;
	
	public override void OnStartUp (RecycleableItem ri, int seed) {
		base.OnStartUp (ri, seed);
		_currentRotSpeed = 0f;
		MyTransform.eulerAngles = Vector3.zero;
	}
	
	private void Update () {
		Vector3 gravMaxOne = Accelerometer2DGravity.screenGravityMaxOne;
		float magnitude = gravMaxOne.magnitude;
		gravMaxOne.Normalize ();
		float yAngle = Vector3.Angle (Vector3.down, gravMaxOne);
		// Vector3.Angle is unsigned, so a leftward tilt is turned negative to tell left from
		// right.
		if (gravMaxOne.x < 0f) {
			yAngle *= -1f;
		}
		// Dividing by magnitude makes a stronger tilt settle faster; with the default 2, magnitude
		// 0.5 gives a smooth time of 4.
		float newAngle = Mathf.SmoothDampAngle (MyTransform.eulerAngles.z, yAngle, ref _currentRotSpeed, smoothTime / magnitude);
		MyTransform.eulerAngles = new Vector3 (0f, 0f, newAngle);
	}
}
