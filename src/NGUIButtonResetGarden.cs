using UnityEngine;

/// <summary>
/// Script for clearing gameplay progress
/// </summary>

// This attribute ensures that when this Script is applied to an 
// Object with the Inspector, it will also add the Button Script.
// An error will be thrown if there is another script extending 
// UIButtonColor already on the Object.
[RequireComponent(typeof(UIButton))]
public class NGUIButtonResetGarden: MonoBehaviour
{
	// State messages sent to fsms in this Script
	public string FSMMessage = string.Empty;

	// Code that is run when the Object is clicked
	void OnClick()
	{

		// Resets saved progress immediately on click, with no confirmation here.
		HeyShuDefaults.SetUniverseToDefault();

		// Send fsm event if it's set in inspector
		if(FSMMessage != string.Empty){
			PlayMakerFSM.BroadcastEvent(FSMMessage);
		}
	}	
}
