using UnityEngine;

/// <summary>
/// Should only be called by a UIButton.
/// </summary>

[RequireComponent(typeof(UIButton))]
public class DebugDestroyPlants : MonoBehaviour
{
	void Start(){
	}
	
	void Update(){
	}

	// called by UIEventListener, which is somewhat inefficent
	// until we include UILabels as UIButtons.
	void OnClick()
	{
		// This is the same call as the resetGarden key in DebugShortcutKeys.
		HeyShuDefaults.SetUniverseToDefault();
	}
}
