/*
 * Disables the UIButton while GameState is in NoControl input mode and enables it otherwise,
 * writing isEnabled only when the mode crosses over.
 */
using UnityEngine;

public class DisableNGUIEventsBasedOnGameState : MonoBehaviour {

	
	UIButton b ;
	
	/// <summary>
	/// Both flags start true, so the first frame always sets the button, and each later transition
	/// writes it only once.
	/// </summary>
	bool doEnable = true;
	bool doDisable = true;
	
	// Use this for initialization
	void Start () {
	
		b = GetComponent<UIButton>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(GameState.inputMode == GameState.InputMode.NoControl) {
			
			if(doDisable == true) {
				
				b.isEnabled=false;
				doDisable=false;
				doEnable = true;
				
			}
			
		} else {
			
			if(doEnable == true) {
				
				b.isEnabled = true;
				doEnable=false;
				doDisable=true;
				
			}
			
		}
		
	}
}
