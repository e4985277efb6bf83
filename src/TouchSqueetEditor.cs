/*
 * An on-screen tuning panel that Tab shows and hides. While shown, it draws sliders bound directly
 * to fields of the static TouchSqueet.Properties object, so each drag changes the live values at
 * once. Three buttons replace that object with defaults or with the saved file, or write the
 * current values to disk. Only some fields have sliders; the rest keep whatever value the current
 * properties object holds.
 */
using UnityEngine;

public class TouchSqueetEditor : MonoBehaviour
{
  /// <summary>
  /// Starts false, so nothing is drawn until Tab is first released; only Update flips it.
  /// </summary>
  bool editorEnabled;

  /// <summary>
  /// Unity can call OnGUI several times per frame. Each slider reads the current property and
  /// writes back the returned value, so an untouched slider rewrites the same value (or a clamped
  /// one if it lies outside the slider's range).
  /// </summary>
  void OnGUI ()
  {
    if (!editorEnabled)
      return;
    
    // Left column, a fixed 200 by 400 pixel area at the top-left corner; controls inside are laid
    // out top to bottom automatically.
    GUILayout.BeginArea(new Rect(5f, 5f, 200f, 400f));

    GUILayout.Label("Max torque when small: " + string.Format("{0:0}", TouchSqueet.Properties.MaxTorqueWhenSmall));
    // The slider clamps to 0–500, so a loaded value above 500 is pulled down to 500 the next time
    // the panel is drawn.
    TouchSqueet.Properties.MaxTorqueWhenSmall = GUILayout.HorizontalSlider(TouchSqueet.Properties.MaxTorqueWhenSmall, 0f, 500f);
    
    GUILayout.Label("Max torque when large: " + string.Format("{0:0}", TouchSqueet.Properties.MaxTorqueWhenLarge));
    TouchSqueet.Properties.MaxTorqueWhenLarge = GUILayout.HorizontalSlider(TouchSqueet.Properties.MaxTorqueWhenLarge, 0f, 1000f);
    
    GUILayout.Label("Left/right push speed: " + string.Format("{0:0}", TouchSqueet.Properties.MaxLeftRightPush));
    TouchSqueet.Properties.MaxLeftRightPush = GUILayout.HorizontalSlider(TouchSqueet.Properties.MaxLeftRightPush, 0f, 40f);
    
    GUILayout.Label("Left/right speed limit: " + string.Format("{0:0}", TouchSqueet.Properties.SpeedLimitX));
    TouchSqueet.Properties.SpeedLimitX = GUILayout.HorizontalSlider(TouchSqueet.Properties.SpeedLimitX, 0f, 50f);
        
    // Jump velocities show one decimal, while torque and speed labels round to whole numbers.
    GUILayout.Label("Min jump: " + string.Format("{0:0.0}", TouchSqueet.Properties.MinJumpVelocity));
    TouchSqueet.Properties.MinJumpVelocity = GUILayout.HorizontalSlider(TouchSqueet.Properties.MinJumpVelocity, 0f, 40f);
    
    GUILayout.Label("Max jump: " + string.Format("{0:0.0}", TouchSqueet.Properties.MaxJumpVelocity));
    TouchSqueet.Properties.MaxJumpVelocity = GUILayout.HorizontalSlider(TouchSqueet.Properties.MaxJumpVelocity, 0f, 40f);
    
    GUILayout.Label("Charge time: " + string.Format("{0:0.00}", TouchSqueet.Properties.TotalChargeTime) + "s");
    // The lower bound of 0.01 keeps the charge time above zero whenever it is set from this
    // slider.
    TouchSqueet.Properties.TotalChargeTime = GUILayout.HorizontalSlider(TouchSqueet.Properties.TotalChargeTime, 0.01f, 5f);
    
    GUILayout.EndArea();
    
    
    // Right column, anchored 205 pixels from the right edge so it tracks the screen width when the
    // window is resized.
    GUILayout.BeginArea(new Rect(Screen.width - 205f, 5f, 200f, 400f));
    
    GUILayout.Label("Touch extents: " + string.Format("{0:0.00}", TouchSqueet.Properties.DirectionInputExtent) + " (0.5 == half screen)");
    TouchSqueet.Properties.DirectionInputExtent = GUILayout.HorizontalSlider(TouchSqueet.Properties.DirectionInputExtent, 0.01f, 0.5f);
    
    GUILayout.Label("Small size: " + string.Format("{0:0.0}", TouchSqueet.Properties.SmallSize));
    TouchSqueet.Properties.SmallSize = GUILayout.HorizontalSlider(TouchSqueet.Properties.SmallSize, 0.1f, 5f);
    
    GUILayout.Label("Large size: " + string.Format("{0:0.0}", TouchSqueet.Properties.LargeSize));
    TouchSqueet.Properties.LargeSize = GUILayout.HorizontalSlider(TouchSqueet.Properties.LargeSize, 1f, 20f);
    
    GUILayout.Label("Small mass: " + string.Format("{0:0.0}", TouchSqueet.Properties.SmallMass));
    TouchSqueet.Properties.SmallMass = GUILayout.HorizontalSlider(TouchSqueet.Properties.SmallMass, 0.1f, 30f);
    
    GUILayout.Label("Large mass: " + string.Format("{0:0.0}", TouchSqueet.Properties.LargeMass));
    TouchSqueet.Properties.LargeMass = GUILayout.HorizontalSlider(TouchSqueet.Properties.LargeMass, 0.1f, 30f);
    
    GUILayout.EndArea();

    // Defaults, Reset and Save sit in a row along the bottom-right edge, each 100 pixels apart.
    // Defaults replaces the whole object rather than editing its fields.
    if (GUI.Button(new Rect(Screen.width - 100, Screen.height - 25, 95f, 20f), "Defaults")) TouchSqueet.Properties = TouchSqueetProperties.Default();
    // Reset reloads the saved XML file, or falls back to defaults when no file exists.
    if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 25, 95f, 20f), "Reset")) TouchSqueet.Properties = TouchSqueetProperties.Load();
    if (GUI.Button(new Rect(Screen.width - 300, Screen.height - 25, 95f, 20f), "Save"))  TouchSqueet.Properties.Save();
  }

  void Update ()
  {
    // GetKeyUp fires once on release, so holding Tab toggles the panel only once.
    if (Input.GetKeyUp(KeyCode.Tab))
      editorEnabled = !editorEnabled;
  }
}
