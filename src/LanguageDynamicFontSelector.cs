/*
 * At start, gives the UILabel the Japanese TrueType font and a scaled size when the Localization
 * language is Japanese, and the European font otherwise.
 */
using UnityEngine;

public class LanguageDynamicFontSelector : MonoBehaviour {

	
	public Font euroFont;
	
	public Font japaneseFont;
	
	UILabel label;
	
	float japaneseScaleAdjustment = 1.0f;
	
	
	// Use this for initialization
	void Start () {
		
		label = GetComponent<UILabel>();
		
		SelectFont();
	}
	
	void SelectFont ( ) {
		
		if(Localization.instance.currentLanguage== "Japanese" ) {
			
			label.trueTypeFont = japaneseFont;
			
			// The cast truncates: a 0.8 scale would turn 24 into 19. At the default 1.0 the size
			// is unchanged.
			int fontSz = (int)((float)label.fontSize*japaneseScaleAdjustment);
			
			label.fontSize = fontSz;

			if(collider!=null) {
				label.ResizeCollider();
			}
			
		} else {
			
			label.trueTypeFont = euroFont;
		}
		
		
	}
	
	void OnEnable ( ) {

		// On the first enable, OnEnable runs before Start, so label is still null and this is
		// skipped; later re-enables resize the collider.
		if(label!=null && collider!=null) {
			
			label.ResizeCollider();

		}
		
	}
	
}
