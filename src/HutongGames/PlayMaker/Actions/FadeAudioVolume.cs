/*
 * Fades an AudioSource's volume linearly from its level at state entry to targetVolume over
 * transitionTime seconds, then clamps to the target and finishes. OnEnter records the start volume
 * and picks the direction. OnUpdate applies the fixed per-second rate each frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Fade an Audio Source's volume up or down")]
    public class FadeAudioVolume : FsmStateAction {
    	[Tooltip("The audio to fade.")]
		public AudioSource sound;
		
		[Tooltip("The audio level to fade to.")]
		public float targetVolume = 0.5f;
		
		[Tooltip("The time in seconds to fade.")]
		public float transitionTime = 1f;

		private bool fadeUp;
		private float startVolume = 1f;

		public override void Reset() {
			
			targetVolume = 0.5f;
			transitionTime = 1f;
			startVolume = 1f;
		}
		
		// Code that runs on entering the state.
		public override void OnEnter() {
		
			if (sound == null) {
				Debug.Log("You need to assign an Audio Source.");
				Finish();
				return;
			}
			
			// The rate comes from this start volume, so the fade takes transitionTime whatever the
			// starting level. For example, 1.0 to 0.5 over 1 s falls by 0.5 per second.
			startVolume = sound.volume;

			if (sound.volume > targetVolume) {
				fadeUp = false;
			} else if (sound.volume < targetVolume) {
				fadeUp = true;
			} else {
				// volume is already at the target volume
				Finish();
			}
			
		}

		// Code that runs every frame.
		public override void OnUpdate() {
			if (fadeUp) {
				sound.volume += (targetVolume - startVolume)/transitionTime*Time.deltaTime;
				// Clamping to the target on overshoot keeps the last frame's step from passing it.
				if (sound.volume >= targetVolume) {
					sound.volume = targetVolume;				
					Finish();
				}
			} else {
				sound.volume -= (startVolume - targetVolume)/transitionTime*Time.deltaTime;
				if (sound.volume <= targetVolume) {
					sound.volume = targetVolume;
					Finish();
				}
			}
		}
		
	}
}
