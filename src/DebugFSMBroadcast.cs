using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class DebugFSMBroadcast : MonoBehaviour
{
	/// <summary>
	/// Defaults to empty. Set it in the inspector to the FSM event name that should be broadcast.
	/// </summary>
	public string FSMEventName = string.Empty;

	// called by UIEventListener - not wonderful
	void OnClick()
	{
		PlayMakerFSM.BroadcastEvent(FSMEventName); // will try to callback after distabling - simply need to remove target.
	}
}
