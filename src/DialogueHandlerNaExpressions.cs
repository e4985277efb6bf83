using UnityEngine;

public class DialogueHandlerNaExpressions : MonoBehaviour {

	// Store for language localization
	Localization locDictionary;

	public UISprite naSprite;			// Na's UISprite
	public UILocalize naLoc;			// Localisation for her sprite name

	public UIAtlas[] naAtlases;			// Na's atlas collection
	public string defaultImageName;		// Name of default portrait if none exists

	void Start () {

		// Initialize game language
		locDictionary = Localization.instance;
	}

	public void UpdateNaSprite(string localisationKey){

		// Initialise the localization dictionary if it isn't there
		if(locDictionary == null){locDictionary = Localization.instance;}

		// Form the string to check for
		naLoc.key = localisationKey + "E";
		
		// Is there text to display for the given key
		if(locDictionary.Get(naLoc.key) != naLoc.key){
			naLoc.Localize();

			// Change Na's atlases, determine the reference to use
			for(int i = 0; i < naAtlases.Length; i++){

				// Atlas objects are named after the sprite names they hold. With no match, the
				// sprite keeps its current atlas.
				if(naAtlases[i].name == naSprite.spriteName){
					naSprite.atlas = naAtlases[i];
					break;
				}
			}
						
			naSprite.MakePixelPerfect(); // Make it squish! (I mean better fit portrait resolution) 
		}else{

			// Use the default reference for the new template
			naSprite.atlas = naAtlases[0];
			naSprite.spriteName = defaultImageName;
		}
	}
}
