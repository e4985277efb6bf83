using UnityEngine;

/// <summary>
/// Locale-specific code
/// Sets game language based on the device's system language
/// </summary>
public class LocalisationSelectLanguage : MonoBehaviour
{
	// Matches android/iPhone locale with one of our supported languages
	bool isLanguageSupported = false;

	// For testing purposes
	public string testLanguage = string.Empty;

	/// <summary>
	/// Awake sets the language before other scripts' Start read it. Language file names must match
	/// the SystemLanguage enum names exactly.
	/// </summary>
	void Awake(){

		// Set language based on locale
		for(int i = 0; i < Localization.instance.languages.Length; i++){
			
			TextAsset locale = Localization.instance.languages[i];

			// Check the system language against the available language files
			if(Application.systemLanguage.ToString() == locale.name){
				isLanguageSupported = true;
				break;
			}
		}

		if(isLanguageSupported){
			Localization.instance.currentLanguage = Application.systemLanguage.ToString();
		}else{
			// Any unmatched system language falls back to English.
			Localization.instance.currentLanguage = "English";
		}
	}
}
