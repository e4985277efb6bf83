/*
 * On the Windows player, hides the system cursor and moves a sprite to follow the mouse, showing
 * it with the cursor unlocked in menu control and hiding it with the cursor locked otherwise.
 */
using UnityEngine;

public class ManageCursor : MonoBehaviour {

	
	public UISprite cursorSprite;
	
	public UIRoot root;
	// Use this for initialization
	void Start () {
		
		
		
		if(Application.platform==RuntimePlatform.WindowsPlayer) {
			Screen.showCursor=false;
			
		}
		
		// The sprite starts hidden on every platform, not only on Windows.
		cursorSprite.enabled = false;

	}
	
	// Update is called once per frame
	void Update () {
		
		if(Application.platform==RuntimePlatform.WindowsPlayer) {
			if(GameState.inputMode == GameState.InputMode.MenuControl) {
				
				cursorSprite.enabled = true;
				Screen.lockCursor=false;
				
			} else {
				
				cursorSprite.enabled=false;
				Screen.lockCursor = true;
				
			}
			
			// Mouse pixel coordinates are multiplied by the root's pixel size adjustment to give
			// UI root units, and z is kept.
			transform.localPosition = new Vector3(Input.mousePosition.x*root.GetPixelSizeAdjustment(Screen.height),Input.mousePosition.y*root.GetPixelSizeAdjustment(Screen.height),transform.localPosition.z);
			
		}
	
	}
}
