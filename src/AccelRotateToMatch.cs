/*
 * Rotates a transform about one chosen local axis to match the tilt of the orientation-corrected
 * accelerometer within a chosen plane. Update drops one accelerometer component, measures the
 * signed angle from straight down in what remains, and turns the transform by the shortest
 * difference between that angle and its current one.
 */
using UnityEngine;

public class AccelRotateToMatch : MonoBehaviour {
	
	public AxisType accelerometreAxis, rotationAxis;
	public Transform theTransform;
	public bool useDebugControls;
	private KeyCode debugXMinKey = KeyCode.A, debugXMaxKey = KeyCode.D,
					debugZMinKey = KeyCode.W, debugZMaxKey = KeyCode.S;
	private float debugValue = 0.5f;
	
	void Start () {
		if (theTransform == null) {
			theTransform = transform;
		}
	}
	
	void Update () {
		// Raw acceleration is first corrected for the current screen orientation.
		Vector3 accelVect = OrientationTransformer.TransformVector (Input.acceleration);
		// In the editor, the keys push the vector by 0.5 on x or z so that tilting can be tried
		// without a device.
		if (useDebugControls && Application.isEditor) {
			if (Input.GetKey (debugXMinKey)) {
				accelVect.x -= debugValue;
			}
			if (Input.GetKey (debugXMaxKey)) {
				accelVect.x += debugValue;
			}
			if (Input.GetKey (debugZMinKey)) {
				accelVect.z -= debugValue;
			}
			if (Input.GetKey (debugZMaxKey)) {
				accelVect.z += debugValue;
			}
		}
		int mod = 1;
		// Zeroing one component projects the vector onto a plane; the other component picked here
		// sets the sign, because Vector3.Angle alone is unsigned.
		switch (accelerometreAxis) {
		case AxisType.X:
			accelVect.x = 0f;
			if (accelVect.z > 0f) {
				mod = -1;
			}
			break;
		case AxisType.Y:
			accelVect.y = 0f;
			if (accelVect.x < 0f) {
				mod = -1;
			}
			break;
		case AxisType.Z:
			accelVect.z = 0f;
			if (accelVect.x < 0f) {
				mod = -1;
			}
			break;
		}
		// With both remaining components zero there is no direction to measure, so straight down
		// is used and the angle becomes 0.
		if (accelVect.magnitude == 0f) {
			accelVect = Vector3.down;
		}
		float angle = Vector3.Angle (Vector3.down, accelVect)*mod;
		
		float currentAngle = 0f;
		Vector3 rotAxis = Vector3.zero;
		switch (rotationAxis) {
		case AxisType.X:
			currentAngle = theTransform.localEulerAngles.x;
			rotAxis = Vector3.right;
			break;
		case AxisType.Y:
			currentAngle = theTransform.localEulerAngles.y;
			rotAxis = Vector3.up;
			break;
		case AxisType.Z:
			currentAngle = theTransform.localEulerAngles.z;
			rotAxis = Vector3.forward;
			break;
		}
		// DeltaAngle gives the shortest signed difference; with current 350 and target 10 it
		// returns 20, so the transform turns +20 and not -340.
		float deltaAngle = Mathf.DeltaAngle (currentAngle, angle);
		// Only the chosen euler component changes, because rotAxis is a unit axis.
		theTransform.localEulerAngles += rotAxis * deltaAngle;
	}
}
