using UnityEngine;

/// <summary>
/// Merges tilt, keys, buttons and touch into the assigned Folk's controls. Tilt and keys are added
/// together and then clamped to -1..1.
/// </summary>
public class FolkControllerHumanInput : FolkController
{
	private const float SHAKE_DECAY = 10f;

	public float accelMinAngle = 4;
	public float accelMaxAngle = 15;
	public float accelPitchMinAngle = 4;
	public float accelPitchMaxAngle = 15;
	public float shakeThreshold = 5;
	public float shakeCooldown = 0.3f;
	private float shakeCooldownTimer = 0;
	private Vector3 lastAccel = new Vector3 ();
	private float shakeAccumulated = 0;

	private bool twoTouch;
	private float twoTouchInitialMag;

	public static bool IsTouchingShuCam = false;

	protected override void InnerStart ()
	{

	}
	
	protected override void InnerUpdate ()
	{
		bool noThing = true;
		if (GameState.inputMode == GameState.InputMode.ShuControl) {
			MyFolk.Control_PewPew = Input.GetButtonDown ("PewPew");
			Vector3 accel = Vector3.Reflect (Input.acceleration, Vector3.back);
			shakeCooldownTimer -= Time.deltaTime;
			if (shakeCooldownTimer <= 0) {
				// Tilt changes build up and decay at 10 per second. Once past the threshold they
				// count as a shake, and accumulation pauses for the cooldown.
				shakeAccumulated = Mathf.Max (0f, shakeAccumulated - SHAKE_DECAY * Time.deltaTime);
				shakeAccumulated += (lastAccel - accel).magnitude;
			}
			lastAccel = accel; // cache prior, even if shake happens
			MyFolk.Control_Shake = Input.GetButtonDown ("Shake");
			if (shakeAccumulated > shakeThreshold) {
				MyFolk.Control_Shake = true;
				shakeAccumulated = 0;
				shakeCooldownTimer = shakeCooldown;
			}
			MyFolk.Control_Eat = Input.GetButton ("Eat") || IsTouchingShuCam;
			Quaternion processedAccel = Quaternion.FromToRotation (accel, Vector3.down);
			float tilt = MathHelpers.AngleForceToPlusMinus180 (processedAccel.eulerAngles.z); // rotation on screen is euler "z"
			// Tilt under the min angle maps to 0 and tilt at or above the max maps to full. For
			// example, with defaults 4..15, a 9.5 degree tilt gives about 0.5 in the opposite
			// sign.
			tilt = -Mathf.InverseLerp (accelMinAngle, accelMaxAngle, Mathf.Abs (tilt)) * Mathf.Sign (tilt);
			MyFolk.Control_HorizontalAxis = tilt;
			MyFolk.Control_HorizontalAxis += Input.GetAxis ("Horizontal"); // wrap keys / override accel
			MyFolk.Control_HorizontalAxis = Mathf.Clamp (MyFolk.Control_HorizontalAxis, -1f, 1f);

			// Pitch is measured relative to 45 degrees, so holding the device at that angle reads
			// as neutral.
			float measac = (MathHelpers.AngleForceToPlusMinus180 (processedAccel.eulerAngles.x) - 45);
			measac = -Mathf.InverseLerp (accelPitchMinAngle, accelPitchMaxAngle, Mathf.Abs (measac)) * Mathf.Sign (measac);
			MyFolk.Control_VerticalAxis = -measac;
			MyFolk.Control_VerticalAxis += Input.GetAxis ("Vertical");
			MyFolk.Control_VerticalAxis = Mathf.Clamp (MyFolk.Control_VerticalAxis, -1f, 1f);
			
			// Eating suppresses charging, and a single touch counts as the charge button.
			MyFolk.Control_Charge = !MyFolk.Control_Eat && (Input.GetButton ("Fire1") || Input.touchCount == 1);
			if (!twoTouch && Input.touchCount == 2) {
				float mag = (Input.touches [0].position - Input.touches [1].position).magnitude;
				twoTouchInitialMag = mag;
				twoTouch = true;
			} else if (twoTouch && Input.touchCount != 2) {
				twoTouch = false; // basically for not firing false positives / the frame when someone lifts off
			} else if (twoTouch) {
				float mag = (Input.touches [0].position - Input.touches [1].position).magnitude;
				// A pinch to more than double or less than half the starting distance counts as
				// one gesture, then resets.
				if (twoTouchInitialMag < mag * 0.5f) {
					// moving zooming camera out
					MyFolk.Control_PewPew |= noThing;
					twoTouch = false; // one of the requirement for "doubles" is 0.8 second apart at most, so I should let the player reset twoTouch.
				}
				if (twoTouchInitialMag > mag * 2f) {
					// moving zooming camera in
					MyFolk.Control_PewPew |= noThing;
					twoTouch = false; // one of the requirement for "doubles" is 0.8 second apart at most, so I should let the player reset twoTouch.
				}
			}
		} else {
			MyFolk.Control_HorizontalAxis = 0;
			MyFolk.Control_VerticalAxis = 0;
			MyFolk.Control_Charge = false;
			MyFolk.Control_Eat = false;
			MyFolk.Control_Shake = false;
		}
	}
	
	protected override void InnerAssignFolk (Folk newFolk)
	{
		Entity e = GetComponent<Entity> ();
		if (e == null) {
			Debug.LogWarning ("Expected an Entity.");
			return;
		}
		e.AssignControlRoot (newFolk.gameObject);
		newFolk.tag = "Player";
	}
}
