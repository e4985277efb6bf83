using UnityEngine;

/// <summary>
/// Publishes a 2D screen gravity through static fields that other components read every frame.
/// Update clamps the device acceleration to length 1, scales it by maximumValue, and enforces a
/// minimum length of minimumValue; a zero reading falls back to arrow keys in the editor or to
/// straight down elsewhere.
/// </summary>
public class Accelerometer2DGravity : MonoBehaviour {

	/// <summary>
	/// Both fields are static, so every instance writes to the same values and the last one to
	/// update wins.
	/// </summary>
	public static Vector2 screenGravity;
	public static Vector2 screenGravityMaxOne;
	public float minimumValue = 0.2f;
	public float maximumValue = 1f;
	public bool showDebugGUI = true;
	
	void Start () {
	}
	
	private void Update () {
		// The implicit Vector2 conversion drops the z component of the acceleration.
		screenGravityMaxOne = Input.acceleration;
		screenGravityMaxOne = Vector2.ClampMagnitude (screenGravityMaxOne, 1f);
		screenGravity = screenGravityMaxOne * maximumValue;
		// A zero vector means there is no accelerometer reading at all.
		if (screenGravity.magnitude == 0f) {
			if (Application.isEditor) {
				Vector2 tempVect = new Vector2 ();
				if (Input.GetKey (KeyCode.LeftArrow)) {
					tempVect.x--;
				}
				if (Input.GetKey (KeyCode.RightArrow)) {
					tempVect.x++;
				}
				if (Input.GetKey (KeyCode.UpArrow)) {
					tempVect.y++;
				}
				if (Input.GetKey (KeyCode.DownArrow)) {
					tempVect.y--;
				}
				screenGravityMaxOne = Vector2.ClampMagnitude (tempVect, 1f);
				screenGravity = screenGravityMaxOne * maximumValue;
			}
			else {
				// Off the editor, gravity defaults to straight down at the minimum strength, for
				// example (0, -0.2).
				screenGravity = -Vector2.up * minimumValue;
				screenGravityMaxOne = Vector2.ClampMagnitude (screenGravity, 1f);
			}
		}
		else if (screenGravity.magnitude < minimumValue) {
			// Weak tilts are raised to the minimum, so magnitude 0.1 becomes 0.2;
			// screenGravityMaxOne keeps the weaker value.
			screenGravity = screenGravity.normalized * minimumValue;
		}
	}
}
