/*
 * Draws an in-game tuning panel that writes straight into the Shu's Properties object on every GUI
 * pass while editorEnabled is true. Update toggles the panel when Tab is released. The left column
 * holds the stopper, push, speed-limit, jump, drag, stopping and charge-time values. The right
 * column holds size, mass, bounciness, friction and gravity multipliers. Three buttons at the
 * bottom right replace Properties with defaults, reload it from the Shu's propertyFile, or save it
 * to that file.
 */
using UnityEngine;

/// <summary>
/// Shu property editor.
/// 
/// Provides a GUI instantiation for setting properties on a GameObject with a
/// Shu component. The object must have a Shu component to attach to; when a
/// Shu component is enabled, the editor is at the ready. Press TAB to toggle
/// it on and off.
/// </summary>
[RequireComponent(typeof(Shu))]
public class ShuPropertyEditor : MonoBehaviour {
	/// <summary>
	/// Public, so it can be switched on from the inspector. Update flips it on each Tab release.
	/// </summary>
	public bool editorEnabled = false;
	private Shu myShu;
	
	// Use this for initialization
	void Start () {
		// The RequireComponent attribute means a Shu is expected on this same object, and this
		// call picks it up.
		myShu = GetComponent<Shu>();
	}
	
	void OnGUI () {
		// Returning early draws nothing, so no slider can write to Properties while the panel is
		// hidden.
		if (!editorEnabled)
			return;
		
		GUILayout.BeginArea(new Rect(5, 5, 200, 800));
		
		// Stopper
		
		GUILayout.Label("Max torque when small: " + string.Format("{0:0}", myShu.Properties.MaxTorqueWhenSmall));
		// Each slider returns this pass's value, which is written back to Properties at once. The
		// label above uses "{0:0}", so it rounds for display only: 27.6 shows as 28, but the
		// stored value stays fractional.
		myShu.Properties.MaxTorqueWhenSmall = GUILayout.HorizontalSlider(myShu.Properties.MaxTorqueWhenSmall, 0, 500);
		GUILayout.Label("Max torque when large: " + string.Format("{0:0}", myShu.Properties.MaxTorqueWhenLarge));
		myShu.Properties.MaxTorqueWhenLarge = GUILayout.HorizontalSlider(myShu.Properties.MaxTorqueWhenLarge, 0, 1000);
		GUILayout.Label("Rotation limit when small: " + string.Format("{0:0}", myShu.Properties.RotationLimitWhenSmall));
		myShu.Properties.RotationLimitWhenSmall = GUILayout.HorizontalSlider(myShu.Properties.RotationLimitWhenSmall, 0, 50);
		GUILayout.Label("Rotation limit when large: " + string.Format("{0:0}", myShu.Properties.RotationLimitWhenLarge));
		myShu.Properties.RotationLimitWhenLarge = GUILayout.HorizontalSlider(myShu.Properties.RotationLimitWhenLarge, 0, 50);
		
		// Left/right
		
		GUILayout.Label("Left/right push accel: " + string.Format("{0:0}", myShu.Properties.MaxLeftRightPush));
		myShu.Properties.MaxLeftRightPush = GUILayout.HorizontalSlider(myShu.Properties.MaxLeftRightPush, 0, 80);
		GUILayout.Label("Left/right speed limit: " + string.Format("{0:0}", myShu.Properties.SpeedLimitX));
		myShu.Properties.SpeedLimitX = GUILayout.HorizontalSlider(myShu.Properties.SpeedLimitX, 0, 50);
		
		// Up/down
		
		GUILayout.Label("Up/down push accel: " + string.Format("{0:0}", myShu.Properties.MaxUpDownPush));
		// MaxUpDownPush has no initialiser in ShuProperties, so it starts at 0 unless a loaded
		// file sets it.
		myShu.Properties.MaxUpDownPush = GUILayout.HorizontalSlider(myShu.Properties.MaxUpDownPush, 0, 80);
		GUILayout.Label("Up/down speed limit: " + string.Format("{0:0}", myShu.Properties.SpeedLimitY));
		myShu.Properties.SpeedLimitY = GUILayout.HorizontalSlider(myShu.Properties.SpeedLimitY, 0, 100);
		
		// Jump
		
		GUILayout.Label("Min jump: " + string.Format("{0:0.0}", myShu.Properties.MinJumpVelocity));
		myShu.Properties.MinJumpVelocity = GUILayout.HorizontalSlider(myShu.Properties.MinJumpVelocity, 0, 40);
		GUILayout.Label("Max jump: " + string.Format("{0:0.0}", myShu.Properties.MaxJumpVelocity));
		myShu.Properties.MaxJumpVelocity = GUILayout.HorizontalSlider(myShu.Properties.MaxJumpVelocity, 0, 40);
		
		// Drag
		
		GUILayout.Label("Small Drag: " + string.Format("{0:0.0}", myShu.Properties.DragWhenSmall));
		// The three drag values share the 0 to 2 range and a one-decimal label.
		myShu.Properties.DragWhenSmall = GUILayout.HorizontalSlider(myShu.Properties.DragWhenSmall, 0, 2);
		
		GUILayout.Label("Large Drag: " + string.Format("{0:0.0}", myShu.Properties.DragWhenLarge));
		myShu.Properties.DragWhenLarge = GUILayout.HorizontalSlider(myShu.Properties.DragWhenLarge, 0, 2);
		
		GUILayout.Label("Eat Drag: " + string.Format("{0:0.0}", myShu.Properties.DragWhenEating));
		myShu.Properties.DragWhenEating = GUILayout.HorizontalSlider(myShu.Properties.DragWhenEating, 0, 2);
		
		// Stopping
		
		GUILayout.Label("Stopping Power Small: " + string.Format("{0:0.0}", myShu.Properties.StoppingPowerSmall));
		myShu.Properties.StoppingPowerSmall = GUILayout.HorizontalSlider(myShu.Properties.StoppingPowerSmall, 0, 200);
		
		GUILayout.Label("Stopping Power Large: " + string.Format("{0:0.0}", myShu.Properties.StoppingPowerLarge));
		myShu.Properties.StoppingPowerLarge = GUILayout.HorizontalSlider(myShu.Properties.StoppingPowerLarge, 0, 500);
		
		GUILayout.Label("Full Stop Threshold Rot: " + string.Format("{0:0.0}", myShu.Properties.FullStopThresholdRot));
		myShu.Properties.FullStopThresholdRot = GUILayout.HorizontalSlider(myShu.Properties.FullStopThresholdRot, 0, 3);
		
		GUILayout.Label("Full Stop Threshold Lin: " + string.Format("{0:0.0}", myShu.Properties.FullStopThresholdLin));
		myShu.Properties.FullStopThresholdLin = GUILayout.HorizontalSlider(myShu.Properties.FullStopThresholdLin, 0, 2);
		
		// Charge time
		
		GUILayout.Label("Charge time: " + string.Format("{0:0.00}", myShu.Properties.TotalChargeTime) + "s");
		// This is the only slider whose lower bound is above zero (0.01). Its label shows two
		// decimals and an "s" suffix.
		myShu.Properties.TotalChargeTime = GUILayout.HorizontalSlider(myShu.Properties.TotalChargeTime, 0.01f, 5);
		
		GUILayout.EndArea();
		
		// The right column is placed from the screen width, mirroring the left column's 5-pixel
		// margin. On a 1024-wide screen it starts at x = 819.
		GUILayout.BeginArea(new Rect(Screen.width - 205, 5, 200, 800));
		
		// Size / scale: Small and Large
		
		GUILayout.Label("Small size: " + string.Format("{0:0.0}", myShu.Properties.SmallSize));
		// The SmallSize range (0.1 to 5) and the LargeSize range (1 to 20) overlap, so nothing
		// here keeps small below large.
		myShu.Properties.SmallSize = GUILayout.HorizontalSlider(myShu.Properties.SmallSize, 0.1f, 5);
		GUILayout.Label("Large size: " + string.Format("{0:0.0}", myShu.Properties.LargeSize));
		myShu.Properties.LargeSize = GUILayout.HorizontalSlider(myShu.Properties.LargeSize, 1, 20);

		// Physics Material
		
		GUILayout.Label("Small mass: " + string.Format("{0:0.0}", myShu.Properties.SmallMass));
		// Both masses use the same 0.1 to 30 range. By default SmallMass (8) is larger than
		// LargeMass (3).
		myShu.Properties.SmallMass = GUILayout.HorizontalSlider(myShu.Properties.SmallMass, 0.1f, 30);
		GUILayout.Label("Large mass: " + string.Format("{0:0.0}", myShu.Properties.LargeMass));
		myShu.Properties.LargeMass = GUILayout.HorizontalSlider(myShu.Properties.LargeMass, 0.1f, 30);
		
		GUILayout.Label("Small Bounciness: " + string.Format("{0:0.0}", myShu.Properties.BouncinessWhenSmall));
		// Bounciness, dynamic friction and static friction all use sliders from 0 to 1.
		myShu.Properties.BouncinessWhenSmall = GUILayout.HorizontalSlider(myShu.Properties.BouncinessWhenSmall, 0f, 1);
		GUILayout.Label("Large Bounciness: " + string.Format("{0:0.0}", myShu.Properties.BouncinessWhenLarge));
		myShu.Properties.BouncinessWhenLarge = GUILayout.HorizontalSlider(myShu.Properties.BouncinessWhenLarge, 0f, 1);
		
		GUILayout.Label("Small Dynamic Friction: " + string.Format("{0:0.0}", myShu.Properties.DynamicFrictionWhenSmall));
		myShu.Properties.DynamicFrictionWhenSmall = GUILayout.HorizontalSlider(myShu.Properties.DynamicFrictionWhenSmall, 0, 1);
		GUILayout.Label("Large Dynamic Friction: " + string.Format("{0:0.0}", myShu.Properties.DynamicFrictionWhenLarge));
		myShu.Properties.DynamicFrictionWhenLarge = GUILayout.HorizontalSlider(myShu.Properties.DynamicFrictionWhenLarge, 0, 1);
		
		GUILayout.Label("Small Static Friction: " + string.Format("{0:0.0}", myShu.Properties.StaticFrictionWhenSmall));
		myShu.Properties.StaticFrictionWhenSmall = GUILayout.HorizontalSlider(myShu.Properties.StaticFrictionWhenSmall, 0, 1);
		GUILayout.Label("Large Static Friction: " + string.Format("{0:0.0}", myShu.Properties.StaticFrictionWhenLarge));
		myShu.Properties.StaticFrictionWhenLarge = GUILayout.HorizontalSlider(myShu.Properties.StaticFrictionWhenLarge, 0, 1);
		
		GUILayout.Label("Small Grav Multiplier: " + string.Format("{0:0.0}", myShu.Properties.GravMultSmall));
		// The gravity multipliers range from 0 to 30. The defaults are 4 when small and 1 when
		// large.
		myShu.Properties.GravMultSmall = GUILayout.HorizontalSlider(myShu.Properties.GravMultSmall, 0, 30);
		GUILayout.Label("Large Grav Multiplier: " + string.Format("{0:0.0}", myShu.Properties.GravMultLarge));
		myShu.Properties.GravMultLarge = GUILayout.HorizontalSlider(myShu.Properties.GravMultLarge, 0, 30);
		
		GUILayout.EndArea();
	
		// The buttons are 95 pixels wide, spaced 100 pixels apart and sit 25 pixels above the
		// bottom edge. Defaults is at width-100, Reset at width-200 and Save at width-300.
		if (GUI.Button(new Rect(Screen.width - 100, Screen.height - 25, 95, 20), "Defaults")) {
			// Replaces the whole Properties object with a fresh instance that holds only the field
			// initialiser values.
			myShu.Properties = ShuProperties.Default();
		}
		if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 25, 95, 20), "Reset")) {
			// Reloads from Resources. If the asset is missing, Load logs a warning and returns
			// defaults instead.
			myShu.Properties = ShuProperties.Load(myShu.propertyFile);
		}
		if (GUI.Button(new Rect(Screen.width - 300, Screen.height - 25, 95, 20), "Save")) {
			// Writes to the project-relative path under Assets/Resources/Shu Properties, the same
			// folder that Reset loads from.
			myShu.Properties.Save(myShu.propertyFile);
		}
	}
	
	void Update () {
		// GetKeyUp is true only on the frame Tab is released, so holding the key toggles the panel
		// once.
		if (Input.GetKeyUp(KeyCode.Tab)) {
			editorEnabled = !editorEnabled;
		}
	}
}
