using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class DebugCloseMenu : MonoBehaviour
{
	/// <summary>
	/// Must be assigned in the inspector, because OnClick uses it without a null check.
	/// </summary>
	public DebugOpenMenu debugControlsParent;

	// This script should be on the same object as the UIButton
	// who is triggering this temporarily not used.

	void Start(){
	}

	void Update(){
	}

	// called by UIEventListener, which is somewhat inefficent
	// until we include UILabels as UIButtons.
	void OnClick()
	{
		// DebugOpenMenu holds the references to these so we can just call.
		debugControlsParent.Hide();
	}
}
