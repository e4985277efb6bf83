/*
 * On each click, broadcasts the configured event name to all PlayMaker FSMs.
 */
using UnityEngine;

public class ButtonFSMBroadcast : MonoBehaviour {

	public string messageName ;
	
	
	void OnClick () {
	
		if(messageName!=null) {
			PlayMakerFSM.BroadcastEvent(messageName);
		}
		
	}
}
