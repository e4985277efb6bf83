using UnityEngine;

/// <summary>
/// Script for the button that advances dialogue on meteor menu
/// </summary>

public class AdvanceDialogueMenu: MonoBehaviour
{
	// Code that is run when the Object is clicked
	void OnClick()
	{
		// Advance the dialogue
		PlayMakerFSM.BroadcastEvent("Dialogue Menu Advance");	
	}	
}
