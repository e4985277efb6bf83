using UnityEngine;

/// <summary>
/// Script to Send a custom event to FSM
/// to show the meteorite menu
/// </summary>

public class MeteoriteMenuCaller: MonoBehaviour
{
	// To call the correct dialogue branch
	public PlayMakerFSM fsm;

	// To call the correct event
	void OnCollisionEnter(Collision other)
	{
		// Only when Shu touches
		if(other.collider.name == "Shu Folk") {

			// Only while the player has control
			if(GameState.inputMode == GameState.InputMode.PlayerControl) {
				
				// The event sent follows the FSM's current state name. Any other state sends
				// nothing.
				if(fsm.ActiveStateName == "Unoccupied"){
					PlayMakerFSM.BroadcastEvent("Dialogue Menu Show");

				}else if(fsm.ActiveStateName == "Occupied"){
					PlayMakerFSM.BroadcastEvent("Dialogue Menu Show Busy");					
				}
				 
			}
		}
	}
}
