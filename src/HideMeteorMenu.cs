using UnityEngine;

/// <summary>
/// Script for the button that hides the UIMeteorMenu
/// UIMeteorMenu is a scrollable NGUI panel
/// </summary>

public class HideMeteorMenu: MonoBehaviour
{
	// Code that is run when the Object is clicked
	void OnClick()
	{
		// Get the fading meteor message away
		PlayMakerFSM.BroadcastEvent("Meteor Menu Hide");	
	}	
}
