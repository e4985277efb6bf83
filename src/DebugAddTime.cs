using UnityEngine;

// Make the game think it's time has passed, should be asleep. Adds time in a linear fashion (doesn't bipass update rates).

[RequireComponent(typeof(UIButton))]
public class DebugAddTime : MonoBehaviour
{
	public float timeInSeconds;

	// called by UIEventListener - not wonderful
	void OnClick()
	{
		// The whole amount is added at once on each click. The field is in seconds.
		TimeController.Add(timeInSeconds);
	}
}
