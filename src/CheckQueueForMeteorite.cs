using UnityEngine;
using System.Collections;

/// <summary>
/// Script to see if it's time to spawn a new meteorite yet
/// </summary>

public class CheckQueueForMeteorite: MonoBehaviour
{
	// Check when object is enabled
	void OnEnable(){
		
		if(Universe.MyEventSaveData.MeteoriteDue){
			PlayMakerFSM.BroadcastEvent("Meteorite In Queue");
		}else{
			PlayMakerFSM.BroadcastEvent("Meteorite Not In Queue");
		}
	}
	
	// Manual check from fsm
	public void Check(){

		if(Universe.MyEventSaveData == null){return;}// Save data not available yet

		if(Universe.MyEventSaveData.MeteoriteDue){
			PlayMakerFSM.BroadcastEvent("Meteorite In Queue");
		}else{
			PlayMakerFSM.BroadcastEvent("Meteorite Not In Queue");
		}
	}
}
