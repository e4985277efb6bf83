using UnityEngine;

/// <summary>
/// Parental lock: asks for a swipe in a random direction
/// with either one or two fingers. A wrong swipe, or a change
/// in the number of fingers, counts as a failure
/// </summary>

public class GuardianGroveLock : MonoBehaviour {

	public UILabel lockText;
	public string FSMSuccessEvent;
	public string FSMFailureEvent;


	/// <summary>
	/// At most one of these is true. When both are false the lock ignores touches until OnEnable or
	/// a failure calls CreateLock again.
	/// </summary>
	bool isOneFingerSwipe;						// With either 1 or 2 fingers should a code be shown
	bool isTwoFingerSwipe;						// to work on 2-finger enabled devices
	public float swipePowerThreshold = 35.0f; 	// Avoid taps and brief touchmoves
	/// <summary>
	/// The dot product must exceed 1 - tolerance. With 0.1, that allows roughly 25 degrees off the
	/// target direction.
	/// </summary>
	public float swipeDirectionTolerance = 0.1f; // How close the direction of the swipe needs to be to the target

	Vector2 targetDirection = Vector2.zero; // Needs to be compared as a normalized vector


	void Start () {

	}

	// Start the lock every time the screen displays
	void OnEnable(){
		CreateLock();
	}
	
	void Update () {
	
		// First handle the routines for single finger swipes
		if(isOneFingerSwipe){

			// If there is one touch to check
			if(Input.touchCount == 1){

				// Create the dot product to see the similarity of the input vector to the desired vector (normalised)
				float dot = Vector2.Dot(targetDirection, Input.touches[0].deltaPosition.normalized);

				// Basic detection approaches
				bool isDirection = false;
				bool isPower = false;

				// Compare the direction
				if(dot > 1.0f - swipeDirectionTolerance){isDirection = true;}

				// Compare the power
				if(Input.touches[0].deltaPosition.magnitude >= swipePowerThreshold){isPower = true;}

				// If both of these correct, send a success event
				if(isDirection && isPower){

					PlayMakerFSM.BroadcastEvent(FSMSuccessEvent);
					isOneFingerSwipe = false;
				}

				// If power correct but direction wrong, create a fail event
				if(!isDirection && isPower){

					PlayMakerFSM.BroadcastEvent(FSMFailureEvent);
					isOneFingerSwipe = false;
				}

			// Really punishing really sensitive accidental discovery guard: if the player removes a finger, or if a second finger is accidentally added
			}else if(Input.touchCount != 1 && Input.touchCount >0){

				// force us to recheck the finger count
				if(Input.touches[0].deltaPosition.magnitude >= swipePowerThreshold){
					CreateLock();
					PlayMakerFSM.BroadcastEvent(FSMFailureEvent);
				}
			}
		}

		// The handler for two fingers
		else if(isTwoFingerSwipe){

			// If there are two touches
			if(Input.touchCount == 2){
				
				// Check the direction of the second finger's movement
				float dot = Vector2.Dot(targetDirection, Input.touches[1].deltaPosition.normalized);
				
				bool isDirection = false;
				bool isPower = false;
				
				if(dot > 1.0f - swipeDirectionTolerance){isDirection = true;}
				if(Input.touches[1].deltaPosition.magnitude >= swipePowerThreshold){isPower = true;}
				
				if(isDirection && isPower){
					
					PlayMakerFSM.BroadcastEvent(FSMSuccessEvent);
					isTwoFingerSwipe = false;							// Successfully executed, stop the script
				}
				
				// If the threshold was reached but motion wasn't in the right direction
				if(!isDirection && isPower){
					
					PlayMakerFSM.BroadcastEvent(FSMFailureEvent);	// Don't allow multiple attempts on the same code
					isTwoFingerSwipe = false;
				}

			}else if(Input.touchCount != 2 && Input.touchCount >0){

				// force us to recheck the finger count
				if(Input.touches[0].deltaPosition.magnitude >= swipePowerThreshold){
					CreateLock();
					PlayMakerFSM.BroadcastEvent(FSMFailureEvent);
				}
			}
		}
	}


	void CreateLock(){

		// Clear any previous finger mode
		isOneFingerSwipe = false;
		isTwoFingerSwipe = false;

		// Start with swipe direction
		int dir = Random.Range(1,5);
		string dirText = string.Empty;
		string fingerText = string.Empty;

		// Work out the order and direction
		switch(dir){
			// Up
		case 1:
			targetDirection = Vector2.up;
			dirText = Localization.Localize("ParentsLockCodeUP");
			break;
			
			// Down
		case 2:
			targetDirection = -Vector2.up;
			dirText = Localization.Localize("ParentsLockCodeDOWN");
			break;
		
			// Left
		case 3:
			targetDirection = -Vector2.right;
			dirText = Localization.Localize("ParentsLockCodeLEFT");
			break;
		
			// Right
		case 4:
			targetDirection = Vector2.right;	
			dirText = Localization.Localize("ParentsLockCodeRIGHT");
			break;
		}

		// Gives 1 or 2. Each finger count has equal odds.
		dir = Random.Range(1,3);	// Work out the required finger count

		if(dir == 1){
			isOneFingerSwipe = true;
			fingerText = Localization.Localize("ParentsLockCodeEnd1");
		}else{
			isTwoFingerSwipe = true;
			fingerText = Localization.Localize("ParentsLockCodeEnd2");
		}

		// Set the text
		lockText.text = dirText + " " + fingerText;
	}
}
