using UnityEngine;

[RequireComponent(typeof(UISprite))]
/// <summary>
/// This should be put on the top level of a ui scene and scales things such that they appear realworldsize on the screen.
/// </summary>
public class NGUISpriteConstantRealWorldSize : MonoBehaviour {

	public UIRoot root;
	
	public float widthInInches = 1;
	public float heightInInches = 1;
	
	UISprite sprite;
	
	

	
	// Use this for initialization
	void Awake () {
		
		sprite = GetComponent<UISprite>();
		
		//Infinity 
		if(Screen.dpi > 10 && Screen.dpi < 9000) {
			
			
	
			// For example, 160 dpi with 1 inch and an adjustment of 2 gives 320 UI units.
			sprite.width = (int)(Screen.dpi*widthInInches*root.GetPixelSizeAdjustment(Screen.height));
			sprite.height = (int)(Screen.dpi*heightInInches*root.GetPixelSizeAdjustment(Screen.height));
		}
		
	}
}
