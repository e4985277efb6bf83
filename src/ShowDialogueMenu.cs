using UnityEngine;

/// <summary>
/// Script to Send the event to FSM that shows
/// the dialogue menu when Shu touches Na
/// </summary>

public class ShowDialogueMenu: MonoBehaviour
{
	// To call the correct event
	void OnCollisionEnter(Collision other)
	{
		// Only when Shu touches and no menu is in control
		if(other.collider.name == "Shu Folk" && GameState.inputMode != GameState.InputMode.MenuControl) {

			PlayMakerFSM.BroadcastEvent("Dialogue Menu Show");
		}
	}
}
