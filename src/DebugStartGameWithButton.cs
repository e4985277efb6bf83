/*
 * Each press of the named input button broadcasts the Show In Game UI event.
 */
using UnityEngine;

public class DebugStartGameWithButton : MonoBehaviour
{
	public string buttonName = "Fire1";

	void Start(){
	}

	void Update(){
		if(Input.GetButtonDown(buttonName)){
			PlayMakerFSM.BroadcastEvent("Show In Game UI");
		}
	}
}
