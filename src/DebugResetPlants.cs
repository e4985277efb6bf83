using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class DebugResetPlants : MonoBehaviour
{
	void Start(){
	}
	
	void Update(){
	}
	
	// called by UIEventListener - not wonderful
	void OnClick()
	{
		// NGUI sends OnClick as a message to this button's GameObject.
		HeyShuDefaults.ResetAllPlants();
	}
}
