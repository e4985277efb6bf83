using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class DebugSetTimeRate : MonoBehaviour {

	/// <summary>
	/// Passed straight to TimeController. ResetTime puts the rate back to 1.
	/// </summary>
	public float rate = 1f;

	// called by UIEventListener, which is somewhat inefficent
	// until we include UILabels as UIButtons.
	void OnClick()
	{
		TimeController.SetTimeRate(rate);
	}
}
