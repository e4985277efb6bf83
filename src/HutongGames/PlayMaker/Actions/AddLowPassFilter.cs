/*
 * Fades an AudioLowPassFilter's cutoff between fully open (22000 Hz) and cutoffFrequency, moving
 * it one linear step each frame until it reaches the end value and then finishing the action.
 * OnEnter checks the filter, sets the resonance and, when fading on, opens the filter fully.
 * OnUpdate does the sweep.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Change the Low Pass Filter on a playing Audio Source.")]
    public class AddLowPassFilter : FsmStateAction {
		[Tooltip("The audio source to work with.")]
		public AudioLowPassFilter lowpassFilter;
		
		[Tooltip("All frequencies below this value will be heard.")]
		public float cutoffFrequency = 820f;
		
		[Tooltip("How much the filter's self-resonance is dampened. Highter values indicate a lower rate of energy loss (i.e. the oscillations will die out more slowly)")]
		public float qualityFactor = 1f;

		[Tooltip("Whether to fade the filter On or Off.")]
		public bool turnFilterOn = true;

		[Tooltip("How long it takes for the filter to take full effect.")]
		public float filterTransitionTime = 1f;
		
		public override void OnEnter() {
			if (lowpassFilter == null) {
				Debug.Log("You need to assign a lowpass filter.");
				Finish();
				return;
			}
			
			if (turnFilterOn) {
				// Starting from 22000 makes every fade-in begin fully open, whatever cutoff the
				// filter had before.
				lowpassFilter.cutoffFrequency = 22000f;
			}
			
			lowpassFilter.lowpassResonaceQ = qualityFactor;
		}
		
		public override void OnUpdate() {
			if (turnFilterOn) {
				if (lowpassFilter.cutoffFrequency <= cutoffFrequency) {
					lowpassFilter.cutoffFrequency = cutoffFrequency;
					Finish();
				} else {
					// The step is the full span divided by the transition time, scaled by frame
					// time. For example, going from 22000 down to 820 over 1 s removes 21180 Hz
					// per second, about 353 Hz in a 1/60 s frame.
					lowpassFilter.cutoffFrequency -= (22000 - cutoffFrequency)/filterTransitionTime*Time.deltaTime;
				}
			} else {
				// Fading off has no reset in OnEnter, so the cutoff rises from its current value
				// at the same rate until it clamps at 22000.
				if (lowpassFilter.cutoffFrequency >= 22000f) {
					lowpassFilter.cutoffFrequency = 22000f;
					Finish();
				} else {
					lowpassFilter.cutoffFrequency += (22000 - cutoffFrequency)/filterTransitionTime*Time.deltaTime;
				}
			}
		}
	}
}
