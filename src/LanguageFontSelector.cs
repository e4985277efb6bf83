using UnityEngine;

/// <summary>
/// Script to switch font on label.
/// Used when language is switched. Attatch 
/// to each label to be changed
/// </summary>
public class LanguageFontSelector : MonoBehaviour {

	public UIFont euroFont;
	public UIFont japaneseFont;
	UILabel label;
	Transform myTransform;
	Vector3 defaultScale;
	
	float japaneseScaleReduction = 0.73f;
	
	void Start () {

		label = GetComponent<UILabel>();
		myTransform = transform;
		defaultScale = myTransform.localScale;
		SelectFont();
	}

	/// <summary>
	/// Runs only in Start, so a language change after that isn't picked up by this label.
	/// </summary>
	void SelectFont(){

		if(Localization.instance.currentLanguage == "Japanese"){
			label.font = japaneseFont;
			// Floors after scaling to keep pixel-aligned sizes. Example: 40 x 0.73 = 29.2 gives
			// 29.
			myTransform.localScale = new Vector3(Mathf.Floor(myTransform.localScale.x * japaneseScaleReduction),Mathf.Floor(myTransform.localScale.y * japaneseScaleReduction), 1.0f);
		}else{
			label.font = euroFont;
			myTransform.localScale = defaultScale;
		}
	}
}
