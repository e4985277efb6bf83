/*
 * Copies press state into FolkControllerHumanInput.IsTouchingShuCam. Once the Player's Shu is
 * found, it broadcasts PlayMaker events to show Green Thumb Mode when eat goes down and hide it
 * when eat comes up.
 */
using UnityEngine;

public class UIButtonEatPlants : MonoBehaviour {

	
	

	Shu myShu;
	
	void OnPress ( bool isPressed ) {
		
		if(isPressed == true) {
			
			FolkControllerHumanInput.IsTouchingShuCam =true;
			
		} else {
			
			FolkControllerHumanInput.IsTouchingShuCam = false;
			
		}
		
	}
	

	// Update is called once per frame
	void Update () {
		
		// Until the Shu is found, each frame searches by tag and skips the rest.
		if(myShu==null) {
			
			
			FindPlayer();
			return;
			
		}

		// Down is tested first, so it wins if both flags are set in the same frame.
		if(myShu.Control_Eat_Down==true) {
			PlayMakerFSM.BroadcastEvent("Green Thumb Mode Show");
		} else if(myShu.Control_Eat_Up==true) {
			PlayMakerFSM.BroadcastEvent("Green Thumb Mode Hide");
		}

	}
	
	
	void FindPlayer () {
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if(player!=null) {
			myShu = player.GetComponent<Shu>();
		}
		
	}
}
