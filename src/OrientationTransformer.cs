/*
 * Gives rotations about z for each screen orientation and uses them to bring device vectors and
 * attitudes into screen space. TransformVector first turns a vector half a turn about z, then
 * applies the current orientation's rotation.
 */
using UnityEngine;

public static class OrientationTransformer {
	
	/// <summary>
	/// Each orientation is a quarter or half turn about z, fixed when the class loads.
	/// </summary>
	private static Quaternion landscapeLeft = Quaternion.Euler (0f, 0f, 90f);
	private static Quaternion landscapeRight = Quaternion.Euler (0f, 0f, -90f);
	private static Quaternion portrait = Quaternion.Euler (0f, 0f, 0f);
	private static Quaternion portraitUpsideDown = Quaternion.Euler (0f, 0f, 180f);

	public static Quaternion CurrentOrientationRotation () {
		switch (Screen.orientation) {
		case ScreenOrientation.LandscapeLeft:
			return landscapeLeft;
		case ScreenOrientation.LandscapeRight:
			return landscapeRight;
		case ScreenOrientation.Portrait:
			return portrait;
		case ScreenOrientation.PortraitUpsideDown:
			return portraitUpsideDown;
		}
		// Other orientations, such as auto-rotation, are logged and treated as portrait.
		Debug.Log ("Orientation is " + Screen.orientation);
		return portrait;
	}
	
	public static Vector3 TransformVector (Vector3 vect) {
		// Quaternion (0,0,1,0) is a half turn about z, so (1,2,3) becomes (-1,-2,3) before the
		// orientation is applied.
		return CurrentOrientationRotation () * (new Quaternion(0f, 0f, 1f, 0f)) * vect;
	}
	
	public static Quaternion TransformQuaternion (Quaternion rot) {
		// The half turn about z is added only in portrait orientations; landscape orientations get
		// just their own rotation.
		if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
			return rot * CurrentOrientationRotation () * (new Quaternion(0f, 0f, 1f, 0f));
		} else {
			return rot * CurrentOrientationRotation ();
		}
	}
}
