using UnityEngine;

public class NGUIButtonStartGame: MonoBehaviour
{
	// Avoid accidental taps to the button by using this threshold delay
	public float delayTimer = 0.5f;


	// Code that is run when the Object is clicked
	void OnClick()
	{
		// Time.time counts from app start, so this only blocks taps in the first delayTimer
		// seconds.
		if(Time.time > delayTimer){
			// Start the state chain
			PlayMakerFSM.BroadcastEvent("Show In Game UI");
		}
	}	
}
