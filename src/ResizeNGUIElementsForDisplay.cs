/*
 * Widens the background and clipping panel and moves the X button for a 640 by 1136 screen; Start
 * checks the size once, so other resolutions keep their scene values.
 */
using UnityEngine;

public class ResizeNGUIElementsForDisplay : MonoBehaviour {

	public Transform bgSprite; 			// Non clipping panel2, the BG
	public UIPanel clippingPanel;
	public Transform xButton;

	void Start () {
	
		if(Screen.height == 1136 && Screen.width == 640){
			ResizeElements();
		}

	}

	void ResizeElements(){
		
		bgSprite.localScale = new Vector3(1050.0f, bgSprite.localScale.y, bgSprite.localScale.z);
		clippingPanel.clipRange = new Vector4(clippingPanel.clipRange.x, clippingPanel.clipRange.y, 1000.0f, clippingPanel.clipRange.w);
		xButton.localPosition = new Vector3(462.0f, xButton.localPosition.y, xButton.localPosition.z);
	}
}
