/*
 * Plays the assigned sound once on entry at a random pitch between min and max, then finishes.
 * With no sound assigned it logs a message and just finishes.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Play a sound with a pitch in a random range")]
	[ActionCategory(ActionCategory.Audio)]
	public class PlaySoundRandPitch : FsmStateAction
	{
		[Tooltip("The song to stop.")]
		public AudioSource sound;
		
		[HasFloatSlider(-3f, 3f)]
	    public FsmFloat minPitch;
	    [HasFloatSlider(-3f, 3f)]
	    public FsmFloat maxPitch;

    
		public override void Reset()
		{
		    minPitch = 0.1f;
		    maxPitch = 1f;
		}
    
		public override void OnEnter()
		{
		    DoPlayRandPitch();
		    Finish();
		}
    
		void DoPlayRandPitch()
		{
		    if(sound == null)
		    {
		        Debug.Log("You need to assign an Audio Clip.");
		        return;
		    }
    
		    // Clamping writes back into the FSM variables, so values outside the -3 to 3 pitch
		    // range stay corrected after this runs.
		    minPitch.Value = Mathf.Clamp(minPitch.Value, -3f, 3f);
		    maxPitch.Value = Mathf.Clamp(maxPitch.Value, -3f, 3f);
    
		    UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
		    sound.pitch = UnityEngine.Random.Range(minPitch.Value, maxPitch.Value);
		    sound.Play();
		}
	}
}
