/*
 * Sets Control_Shake on the Player's Shu when clicked. Update searches by tag until the Shu is
 * found, and clicks before then do nothing.
 */
using UnityEngine;

public class UIButtonShakeSeeds : MonoBehaviour {
	
	Shu myShu;
	
	
	void OnClick () {
		
		if(myShu!=null) {
			
			myShu.Control_Shake=true;
			
		}
		
	}
		
	// Update is called once per frame
	void Update () {
		
		if(myShu==null) {
			
			
			FindPlayer();
			return;
			
		}
		
		
	}
		
		
	void FindPlayer () {
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if(player) {
			myShu = player.GetComponent<Shu>();
		}
		
	}
}
