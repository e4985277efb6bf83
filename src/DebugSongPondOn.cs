using UnityEngine;

///<summary>
///We already have a script which turns on the songpond through a FSM
/// This is a script to turn the SongPond on/off with the OnTouch function used by UIEventListener
///</summary>

[RequireComponent(typeof(UIButton))]
public class DebugSongPondOn : MonoBehaviour
{
	void Start(){
	}

	void Update(){
	}

	/// <summary>
	/// Every click sends the same event, so the pond's current state decides whether it turns on or
	/// off.
	/// </summary>
	void OnClick()
	{
		//Toggles between on and off - already worked out elsewhere
		PlayMakerFSM.BroadcastEvent("Start Sound Pond"); 
	}
}
