using UnityEngine;

/// <summary>
/// Time scaler. Used when jump debugger is paused.
/// </summary>
///
public class TimeScaler : MonoBehaviour
{
	/// <summary>
	/// -1 marks that the unscaled fixed timestep has not been captured yet.
	/// </summary>
	private static float normalFixedTime = -1f;

	// due to lifetime order it does not use UpdateLowerFPS rates, must be managed by the time controller not the cell.
	static TimeScaleMode myMode;

	// Use this for initialization
	void Start ()
	{
		if (normalFixedTime == -1)
			normalFixedTime = Time.fixedDeltaTime;

		if (WorldCellStatusManager.MyUpdateMode == UpdateMode.AllCellsPerFrame)
			Pause();
	}

	void Pause()
	{
		myMode = TimeScaleMode.Paused;
		ScaleTime(0);
	}

	void Unpause()
	{
		myMode = TimeScaleMode.Normal;
		ScaleTime(1);
	}

	void Update()
	{
		if (myMode == TimeScaleMode.Normal && WorldCellStatusManager.MyUpdateMode == UpdateMode.AllCellsPerFrame)
			Pause();
		else if (myMode == TimeScaleMode.Paused && WorldCellStatusManager.MyUpdateMode != UpdateMode.AllCellsPerFrame) // should already be paused when KeepUpdate or none is reached.
			Unpause();
	}

	public static void ScaleTime(float timeScale)
	{
		// ScaleTime is static and can run before any Start, so the base timestep is captured
		// lazily.
		if (normalFixedTime == -1)
			normalFixedTime = Time.fixedDeltaTime; // take care of time rate being set slightly earlier.

	    // Always scaled from the captured base so repeated calls don't compound. For example, 0.02
	    // × 0.5 = 0.01. A scale of 0 makes it 0.
	    Time.fixedDeltaTime = normalFixedTime * timeScale;
	    Time.timeScale = timeScale;
	}
}
