/*
 * Fills the attached popup list with the names of the non-null language assets from Localization,
 * preselects the current language, and passes the player's choice back through OnChange.
 */
using UnityEngine;

/// <summary>
/// Simple script that lets the player select some language.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		
		if (Localization.instance != null && Localization.instance.languages != null && Localization.instance.languages.Length > 0)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				if (asset != null) mList.items.Add(asset.name);
			}

			mList.value = Localization.instance.currentLanguage;
		}

		// Registered even when the list was left untouched, so any selection is still forwarded.
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange ()
	{
		if (Localization.instance != null) Localization.instance.currentLanguage = UIPopupList.current.value;
	}
}
