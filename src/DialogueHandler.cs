using UnityEngine;
using System;

/// <summary>
/// Script to control the dialogue text on UIMenuMeteor
/// </summary>

public class DialogueHandler: MonoBehaviour
{
	// Localization of the label, and the script managing Na's expressions
	public UILocalize loc;
	public DialogueHandlerNaExpressions naExpression;

	// NGUI's localization dictionary
	Localization locDictionary;

	string key = string.Empty;

	// The code appended to the key, in it's initial state
	// The state of this array is used to advance strings display, e.g. S01L01
	// Bits 1 and 2: the set of dialogue to use, 
	// Bits 4 and 5: the line of dialogue within the set, used when advancing lines
	char[] dialogueCode = {'S','0','1','L','0','1'};
	
	// Left digit of the L-number, the line within the set
	int lineLeftDigit = 0;
	
	// Simply used to add individual dialogue lines from a set together - start at 1 because we used the _S01L01 in the start state
	int lineRightDigit = 1;

	// Use this for initialization
	void Start () {
	
		// Make sure our actions to locDictionary work
		locDictionary = Localization.instance;

	}

	// Select the dialogue set to use, based on whether a given object has been discovered or is being dismissed
	public void DetermineDialogue(bool isIntro){

		if(locDictionary == null){locDictionary = Localization.instance;}

		// Intro Stuff
		if(isIntro){

			// If this is the first time we're talking to Na
			if(!Universe.MyEventSaveData.HasMetNa){
				SelectDialogueSet("NaFirstIntro");

				// Update the datafile
				Universe.MyEventSaveData.HasMetNa = true;
				Universe.MyEventSaveData.Save();
			}

			// Otherwise determine whether to use the meteorite or not dialogue set
			else{
				if(Universe.MyEventSaveData.MeteoriteDue){
					SelectDialogueSet("NaOccupied");
				}else{
					SelectDialogueSet("NaIntroNormal");
				}
			}
			
		// Outro stuff
		}else{

			// If this is the first time we've talked after buying
			if(Universe.MyEventSaveData.NumOfPurchases == 1 && !Universe.MyEventSaveData.HasBoughtFromNaBefore){
				SelectDialogueSet("NaFirstPurchase");
				
				// Update the data file
				Universe.MyEventSaveData.HasBoughtFromNaBefore = true;
				Universe.MyEventSaveData.Save();
				
			}else{
				// Normal dialogue, but slightly different if Na has a meteorite ready
				if(Universe.MyEventSaveData.MeteoriteDue){
					SelectDialogueSet("NaPurchase");
				}else{
					SelectDialogueSet("NaNoPurchase");
				}
			}
		}
	}

	// Select the dialogue set to use, based on whether a given object has been discovered or is being dismissed
	public void DetermineDialogue(string dialogueKey){
		
		// Select the dialogue set
		SelectDialogueSet(dialogueKey);
	}


	// Choose from the collection of sets
	void SelectDialogueSet(string desiredKey){

		// Reset the array each time to start reading through a collection of dialogue sets
		ResetValues();

		key = desiredKey;

		// Remember - this is how 'sets' look: {'S','0','1','L','0','1'}
		// We'll use this to iterate through it and set all the bits as letters or ints
		char[] tempDialogueCode = {'S','0','1','L','0','1'};

		// Index for dialogueCode, to iterate through it
		int localisationIndex = 0;

		// Set the key (and add the strings together)
		loc.key = key + new string(tempDialogueCode);

		// Iteration values for S-storing. Starts at S01
		int leftDigit = 0;
		int rightDigit = 1;

		// Do the check against the language dictionary to see if the string is localized
		while(locDictionary.Get(loc.key) != loc.key){

			// Iterate dialogue index
			localisationIndex++;

			// Check to see if we need to tick over the S-numbering system
			rightDigit++;

			// Two digits hold at most 99 sets. At 100, leftDigit would become "1" of "10" and wrap
			// incorrectly.
			if(rightDigit > 9){
				leftDigit++;
				rightDigit = 0;
			}

			// Use the iteraton variables
			tempDialogueCode[1] = (char) leftDigit.ToString().ToCharArray().GetValue(0);
			tempDialogueCode[2] = (char) rightDigit.ToString().ToCharArray().GetValue(0);

			// Set the new string ready to check for the next loop
			loc.key = key + new string(tempDialogueCode);
		}

		// Randomise the outcome once we have the number of dialogue sets to choose from
		UnityEngine.Random.seed = (int) System.DateTime.Now.Ticks;

		// Picks 1..count inclusive. With no sets found, localisationIndex is 0 and this gives 1.
		int localisation = UnityEngine.Random.Range(1, localisationIndex + 1);

		PrepDisplay(localisation);
	}

	// Initialisation
	void ResetValues(){
		
		key = string.Empty;
		dialogueCode = new char[]{'S','0','1','L','0','1'};
		lineLeftDigit = 0; 
		lineRightDigit = 1; 
	}

	// Set the dialogue to display
	void PrepDisplay(int setToUse){

		if(setToUse < 1){
			Debug.Log("There is no set of dialogue to display");
		}else{

			// Numbers 1-9 only replace the right digit, relying on the left one still being '0'
			// from ResetValues.
			if(setToUse < 10){
				dialogueCode[2] = (char) setToUse.ToString().ToCharArray().GetValue(0);
			}else{
				char[] strSetNum = setToUse.ToString().ToCharArray();
					
				dialogueCode[1] = strSetNum[0];
				dialogueCode[2] = strSetNum[1];
			}

			// Set first line to display
			Display();

			// Prepare fsm to display the first line
			PlayMakerFSM.BroadcastEvent("Dialogue Ready");
		}
	}

	// Advance dialogue on each successful tap
	void Display(){

		// Localize the string to display from the key
		loc.key = key + new string(dialogueCode);

		// If it's there, add it to the label and advance the string
		if(locDictionary.Get(loc.key) != loc.key){

			// Update the text
			loc.Localize();

			// Change Na's Expression
			naExpression.UpdateNaSprite(loc.key);

			// Advance the line which will be displayed next tap
			lineRightDigit++;
			
			if(lineRightDigit > 9){
				lineLeftDigit++;
				lineRightDigit = 0;
			}
			
			dialogueCode[4] = (char) lineLeftDigit.ToString().ToCharArray().GetValue(0);
			dialogueCode[5] = (char) lineRightDigit.ToString().ToCharArray().GetValue(0);
		}else{

			// Close the menu
			PlayMakerFSM.BroadcastEvent("Dialogue Menu Close");
		}
	}
	
	// Do it if the menu is clicked
	void OnClick()
	{
		Display();
	}
}
