/*
 * Makes the owner's ShuBody blink at random intervals. Each update checks whether the current wait
 * has passed since the last blink; if so, it blinks, draws a new wait between the min and max
 * interval and restarts the timer.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	[Tooltip("Handle Shu's blinking.")]
	public class ShuBlinkAnimation : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Game Object to play the animation on.")]
		[CheckForComponentAttribute(typeof(ShuBody))]
		public FsmOwnerDefault gameObject;

		ShuBody body;
		
		// random blink interval
		public float minBlinkInterval = 0.1f;
		
		public float maxBlinkInterval = 3;
		
		float myRandWaitTime;
		
		float timer;
    
		public override void OnEnter()
		{
			body = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<ShuBody>();
		}
		
		public override void OnUpdate()
		{
			// Timer and wait start at 0, so the first update blinks at once whenever Time.time is
			// above 0.
			if(Time.time - timer > myRandWaitTime)
			{
				myRandWaitTime = Random.Range(minBlinkInterval, maxBlinkInterval);
				
				body.Blink();
				
				timer = Time.time;
			}
		}
		
		public override void Reset()
		{
			minBlinkInterval = 0.1f;
			maxBlinkInterval = 3;
			myRandWaitTime = 0;
			timer = 0;
		}
	}
}
