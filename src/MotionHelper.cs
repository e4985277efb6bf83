/*
 * Gives gravity, user acceleration and device rotation corrected for screen orientation,
 * preferring the gyroscope when it is present and enabled and otherwise using the accelerometer
 * and compass.
 */
using UnityEngine;

public static class MotionHelper {
	
	public static Vector3 DirectionOfGravityBestOriented () {
		if (SystemInfo.supportsGyroscope && Input.gyro.enabled) {
			return OrientationTransformer.TransformVector (Input.gyro.gravity);
		}
		if (SystemInfo.supportsAccelerometer) {
			// A zero acceleration means there is no reading, so plain down is returned.
			if (Input.acceleration.magnitude > 0f) {
				return OrientationTransformer.TransformVector (Input.acceleration);
			}
		}
		return Vector3.down;
	}
	
	public static Vector3 UserAccelerationBestOriented () {
		if (SystemInfo.supportsGyroscope && Input.gyro.enabled) {
			return OrientationTransformer.TransformVector (Input.gyro.userAcceleration);
		}
		// Without a gyroscope, resting gravity is assumed to be straight down, and it is removed
		// by subtracting Vector3.down.
		return OrientationTransformer.TransformVector (Input.acceleration) - Vector3.down;
	}
	
	public static Quaternion DeviceRotationBestOriented () {
		if (SystemInfo.supportsGyroscope && Input.gyro.enabled) {
			// The fixed euler rotation turns the gyro attitude into this scene's frame before the
			// orientation is corrected.
			return OrientationTransformer.TransformQuaternion (Quaternion.Euler (90f, 180f, 0f)*Input.gyro.attitude);
		}
		Quaternion rotForGravity = Quaternion.identity;
		if (SystemInfo.supportsAccelerometer || Application.isEditor) {
			Vector3 gravVector = OrientationTransformer.TransformVector (Input.acceleration);
			// Reflecting across the back normal flips z before the rotation that takes the vector
			// to straight down is built.
			gravVector = Vector3.Reflect (gravVector, Vector3.back);
			rotForGravity = Quaternion.FromToRotation (gravVector, Vector3.down);
		}
		// The compass is turned on here, so heading comes from its magnetic reading.
		Input.compass.enabled = true;
		return Quaternion.Euler (0f, Input.compass.magneticHeading, 0f) * rotForGravity;
	}
	
	/// <summary>
	/// With a gyroscope this always returns true; otherwise it needs an accelerometer and a compass
	/// that stays enabled.
	/// </summary>
	public static bool CanOrientFully () {
		if (!SystemInfo.supportsGyroscope) {
			Input.compass.enabled = true;
			return SystemInfo.supportsAccelerometer && Input.compass.enabled;
		} 
		return true;
	}
}
