using UnityEngine;

/// <summary>
/// Runs the tilt-to-roll tutorial and then the shake-to-plant tutorial, with show counts kept in
/// event save data.
/// </summary>
public class GestureTutorials : MonoBehaviour 
{
	/// <summary>
	/// Static, so any code can ask for a reset. It is handled and cleared on the next counter
	/// check.
	/// </summary>
	public static bool DoResetAllTutorials						// Makes it so the player sees the tutorials again
	{ get; set; }
		
	
		private Shu myShu											= null;
		private WorldInstance wi 									= null;
	
		public GameObject tiltToRollObj;
		public GameObject shakeToPlantObj;

		private PlayMakerFSM tiltToRollFSM							= null;
		private PlayMakerFSM shakeToPlantFSM;
		
		public float timeDelayToShowTiltTut							= 5f;		// Time before tutorial is activated
		public float tiltTutKillTimer								= 25f;		// Time before the tutorial is killed
		private float rollTimer										= 0f;		// The timer for the start of a tutorial
		/// <summary>
		/// Used only by TriggerQueuedTiltEvent and cleared on reset; nothing here fills it.
		/// </summary>
		private string queuedTiltEvent								= string.Empty;		// A stored event to store till the tutorial is valid (used as FSM can't trigger between states)
		private bool shuMovedLeft									= false;	// If the sphere has been tilted left during tutorial
		private bool shuMovedRight									= false;	// If the sphere has been tilted right during tutorial
		private bool requiredToRollLeft								= false;	// If the tutorial was required to roll left
		private bool isFinishedRollTut								= false;	// if the tutorial has finished
		public int timesToShowTiltTut								= 3;		// Number of times to show tutorial
		private bool isTiltTutCounted								= false;	// Counter to check if the tutorial has been displayed

		private float shakeTimer									= 0f;		// The timer for the start of a tutorial
		private int lastFrameBlosCount								= 0;		// Counts for the blossom being put under plant
		private bool isFinishedShakeTut								= false;	// Stops tutorial if true
		public int timesToShowShakeTut								= 3;		// Number of times to show tutorial
		private bool isShakeTutCounted								= false;	// Counter to check if the tutorial has beesn displayed

		
		// Start 
		void Start () 
		{
			tiltToRollFSM					= tiltToRollObj.GetComponent<PlayMakerFSM>();
			shakeToPlantFSM					= shakeToPlantObj.GetComponent<PlayMakerFSM>();

			// Called in Start, and again every Update, so saved counts that reach their limit stop
			// tutorials right away.
			ActivateTutorialsBasedOnSavedCounters();
		}

		// Update
		void Update () 
		{		
			// If no player, find the player
			if ( myShu == null ) 
			{
				FindPlayer();
				return;
			}
			
			// If no world then find the world
			if ( wi == null )
			{
				FindWorld();
				// The player and the world are found on separate frames; tutorials start only once
				// both exist.
				return;
			}

			// Update all activation variables from saved event data.
			ActivateTutorialsBasedOnSavedCounters();

			// If the tilt to roll tut is not finished
			if ( !isFinishedRollTut )
			{
				// The shake tutorial waits for the roll tutorial to finish, whether by completion,
				// timeout or saved count.
				TiltToRollUpdate();
			}

			// if shake to plant hasn't finished and roll tut has finished
			if ( !isFinishedShakeTut && isFinishedRollTut )
			{
				// Check if the controls are set to tilt and the player is not underneath a plant
				ShakeToPlantUpdate();

			}

			if( isFinishedShakeTut )
			{
				// After the shake tutorial, a recurring hint runs with no count limit.
				ShakeToPlantUpdate2();
			}
		}

		/**
		 * -------------------TILT TO ROLL UPDATE-------------------
		 * Does all the code for the tilt to roll tutorial
		 * 
		 **/
		private void TiltToRollUpdate()
		{
			// If tilt controls enabled
			if ( GameState.inputMode == GameState.InputMode.ShuControl )
			{	
				// If roll timer is 0, set it to true.
				if ( rollTimer == 0f )
				{
					// A roll timer of 0 means not started. Time.time at the first frame is also 0,
					// so it can be set again.
					rollTimer = Time.time;
				}

				// If player has moved left
				if ( !shuMovedLeft && myShu.Control_HorizontalAxis < -0.75f )
				{
					// Set he has moved left, reset roll timer
					shuMovedLeft = true;

					// Hide the tut
					tiltToRollFSM.SendEvent( "OnHideGesture" );
					rollTimer = Time.time;
				}

				// If player has moved right
				if ( !shuMovedRight && myShu.Control_HorizontalAxis > 0.75f )
				{
					// Set moved right, reset roll timer
					shuMovedRight = true;

					// Hide the tut
					tiltToRollFSM.SendEvent( "OnHideGesture" );
					rollTimer = Time.time;
				}

				// If the player has tilted in both directions
				if ( shuMovedLeft && shuMovedRight )
				{
					// Hide the tut
					tiltToRollFSM.SendEvent( "OnHideGesture" );

					// Add to number of times tutorial has displayed
					TiltTutorialCounter();

					// set the tut to finished
					isFinishedRollTut = true;
				}

				// if roll timer is greater than the wait time, tilt tut must be finished
				if ( Time.time - rollTimer > tiltTutKillTimer )
				{
					tiltToRollFSM.SendEvent( "OnHideGesture" );
					isFinishedRollTut = true;
				}
				// Else if roll timer is greater than show delay, show the tut
				else if ( Time.time - rollTimer > timeDelayToShowTiltTut )
				{
					// if shu hasn't moved right, show right gesture
					if ( !shuMovedRight )
					{
						// Right is prompted first, then left once right is done.
						tiltToRollFSM.SendEvent( "OnShowGestureRight" );
					}
					// else if shu hasn't moved left, show gesture left
					else if ( !shuMovedLeft )
					{
						tiltToRollFSM.SendEvent("OnShowGestureLeft");
					}
				}
			} 
		}

		/**
		 * *****SEND QUEUED TILT EVENT*****
		 * Sends a queued tilt event to the FSM
		 * 
		 **/
		void TriggerQueuedTiltEvent() 
		{
			
			// If there is a stored event queued
			if ( queuedTiltEvent != string.Empty )
			{
				// Send the queued tilt event
				tiltToRollFSM.SendEvent( queuedTiltEvent );
				
				// if the queuedevent is hide
				if ( queuedTiltEvent == "OnHideGesture" )
				{
					// Set finished roll to true
					isFinishedRollTut						= true;
				}
			}
		}

		/**
		 * -------------------SHAKE TO PLANT UPDATE-------------------
		 * Does all the code for the shake to plant tutorial
		 * 
		 **/
		private void ShakeToPlantUpdate()
		{
			// If tilt controls enabled
			if ( GameState.inputMode == GameState.InputMode.ShuControl )
			{
				// If blossoms not zero and player is not underneath a plant
				if ( myShu.HasMoreBlossoms && !myShu.HasPlantUnder )
				{
					// Get next blossom
					PlantBudFlower thePBF = myShu.GetNextBlossom();

					// If shake is 0, set it to now
					if ( shakeTimer == 0f )
					{
						shakeTimer = Time.time;
					}
				}

				// If shake isn't 0 and time has passed wait time
				if ( shakeTimer != 0f && Time.time - shakeTimer > 2f )
				{
					// Show gesture
					shakeToPlantFSM.SendEvent( "OnShowGesture" );
				}

				// if the last frame blos count is greater than current blos count
				if ( shakeTimer != 0f && lastFrameBlosCount > myShu.NumBlossoms )
				{
					// Hide gesture
					shakeToPlantFSM.SendEvent( "OnHideGesture" );

					// Add a count to tutorial
					ShakeTutorialCounter();
					isFinishedShakeTut					= true;
				}

				// Set last frame blosCount to current counter
				lastFrameBlosCount = myShu.NumBlossoms;
			}
		}

		/**
		 * -------------------SHAKE TO PLANT UPDATE 2-------------------
		 * Does all the code for the shake to plant tutorial - Does the same thing 
		 * as the other Update Method but for a different stage of the tutorial
		 * 
		 **/
		void ShakeToPlantUpdate2() 
		{
				// If tilt controls enabled
				if ( GameState.inputMode == GameState.InputMode.ShuControl )
				{
						// If player is full of blossoms and player is not underneath a plant
						if ( myShu.IsFullOfBlossoms && !myShu.HasPlantUnder )
						{
								// If mag of velocity is less than certain value, and shake timer is not counting
								if ( myShu.rigidbody.velocity.magnitude < 5f && shakeTimer == 0 )
								{
										// Set shakeTimer to current
										shakeTimer = Time.time;
								}
						}

						// if shaketimer is not 0, and time has passed wait
						if ( shakeTimer != 0f && Time.time - shakeTimer > 2f )
						{
								// Show gesture
								shakeToPlantFSM.SendEvent( "OnShowGesture" );
						}

						// if shake timer is not 0 and player is not full of blossoms
						if ( shakeTimer != 0f && !myShu.IsFullOfBlossoms )
						{
								// Hide gesture
								shakeToPlantFSM.SendEvent( "OnHideGesture" );
								// Resetting to 0 lets the hint arm again next time.
								shakeTimer = 0f;
						}

						// if mag of velocity is greater than certain value
						if ( myShu.rigidbody.velocity.magnitude > 13f )
						{
								// Hide gesture
								shakeToPlantFSM.SendEvent( "OnHideGesture" );
								shakeTimer = 0f;
						}


				}
		}
		
		// Tilt tutorial counter - adds a count to counter if the tut hasn't already been counted
		void TiltTutorialCounter()
		{
			// The flag keeps the count to one increase per session.
			if ( !isTiltTutCounted )
			{
				// Only incremented here; the count is persisted by whatever saves event data next.
				Universe.MyEventSaveData.TiltTutDisplayCount++;
				isTiltTutCounted = true;
			}
		}

		// Shake tutorial counter - adds a count to the counter if the tut has not been counted already
		void ShakeTutorialCounter()
		{
				if ( !isShakeTutCounted )
				{
						Universe.MyEventSaveData.ShakeTutDisplayCount++;
						isShakeTutCounted = true;
				}
		}
		
		// Activates the tutorial based on the counter
		void ActivateTutorialsBasedOnSavedCounters() 
		{
			// If the tutorial shownCount is greater than or equal to number of times to show it
			if ( Universe.MyEventSaveData.TiltTutDisplayCount >= timesToShowTiltTut )
			{
				// Disable tilt tutorial
				isFinishedRollTut = true;
			}

				// Reaching the limit stops the tutorial, and the check runs every frame.
				if ( Universe.MyEventSaveData.ShakeTutDisplayCount >= timesToShowShakeTut )
				{
						isFinishedShakeTut = true;
				}

			// If reset all tutorials is true, reset all tutorials here.
			if ( DoResetAllTutorials ) 
			{
				// The reset runs after the limit checks, so the finished flags are cleared in this
				// same call.
				ResetAllTutorials();
				DoResetAllTutorials = false;
			}
		}

		/**
		 * *****RESET ALL TUTORIAL COUNTERS*****
		 * 
		 **/
		void ResetAllTutorials() 
		{
			// Jump and eat counts are cleared too, though this class doesn't use them.
			Universe.MyEventSaveData.TiltTutDisplayCount= 0;
			Universe.MyEventSaveData.ShakeTutDisplayCount= 0;
			Universe.MyEventSaveData.JumpTutDisplayCount= 0;
			Universe.MyEventSaveData.EatTutDisplayCount= 0;
			// Timers and flags go back to their start values so both tutorials run again from the
			// beginning.
			rollTimer = 0f;
			shuMovedLeft = false;
			shuMovedRight = false;
			requiredToRollLeft = false;
			isFinishedRollTut = false;
			queuedTiltEvent = string.Empty;
			isTiltTutCounted = false;
			shakeTimer = 0f;
			lastFrameBlosCount = 0;
			isFinishedShakeTut = false;
			isShakeTutCounted = false;
		}
		
		/**
		 * *****FIND THE PLAYER*****
		 * Finds the shu
		 * 
		 **/
		void FindPlayer()
		{
			GameObject playerObj						= GameObject.FindGameObjectWithTag("Player");
			if ( playerObj != null )
			{
				myShu								= playerObj.GetComponent<Shu>();
			}
		}

		void FindWorld()
		{
			wi = Universe.FindNearestWorldInstance( myShu.transform.position );
		}
}
