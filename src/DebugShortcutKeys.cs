/*
 * Outside Normal game mode, reads keys each frame: F1 to F4 set the time rate to inspector values,
 * and two configurable keys reset tutorials or restore universe defaults.
 */
using UnityEngine;

public class DebugShortcutKeys : MonoBehaviour {

	public float F1Rate;
	public float F2Rate;
	public float F3Rate;
	public float F4Rate;

	public KeyCode resetTutorials;
	public KeyCode resetGarden;

	void Update () {

		if (ApplicationOptions.GameMode == GameMode.Normal)
			return;

		// Press F1, F2, F3 and F4 for quick time.
		if (Input.GetKeyDown(KeyCode.F1))
			TimeController.SetTimeRate(F1Rate);
		// These are separate ifs, so if several F keys go down in one frame the last one checked,
		// F4 first, sets the rate.
		if (Input.GetKeyDown(KeyCode.F2))
			TimeController.SetTimeRate(F2Rate);
		if (Input.GetKeyDown(KeyCode.F3))
			TimeController.SetTimeRate(F3Rate);
		if (Input.GetKeyDown(KeyCode.F4))
			TimeController.SetTimeRate(F4Rate);

		if (Input.GetKeyDown(resetTutorials))
		{
			PCTutorials.DoResetAllTutorials = true;
			GestureTutorials.DoResetAllTutorials = true;
		}

		if (Input.GetKeyDown(resetGarden))
		{
			HeyShuDefaults.SetUniverseToDefault();
		}
	}
}
