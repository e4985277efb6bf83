/*
 * Starts a song at the start volume and moves its volume linearly to the target over the fade
 * time, up or down depending on which volume is larger. It finishes once the target is reached or
 * passed.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Play a song with an optional fade at the beginning.")]
	public class PlaySongFadeIn : FsmStateAction
	{
		[Tooltip("The song, which can be set to loop or not.")]
		public AudioSource song;
		
		[Tooltip("Whether to loop the main song or not.")]
		public bool doLoop = true;
		
		[Tooltip("The volume to begin at.")]
		public float startVolume;
		
		[Tooltip("The volume to end at.")]
		public float targetVolume;
		
		[Tooltip("The fade duration in seconds.")]
		public float fadeTime;

		bool doFadeIn;
		
		public PlaySongFadeIn()
		{
		}
		
		public override void OnEnter()
		{
			if(song == null)
			{
				Debug.Log("You need to assign an Audio Source for the song");
				return;
			}
			
			// Equal volumes take the downward branch, which finishes on the first update because
			// the volume is already at the target.
			if(startVolume < targetVolume)
			{
				doFadeIn = true;
			}
			else
			{
				doFadeIn = false;
			}
				
			song.Stop();
			song.loop = doLoop;
			song.volume = startVolume;
			song.Play();
		}
		
		public override void OnUpdate()
		{
			if(song == null)
			{
				return;
			}
			
			if(doFadeIn)
			{
				if(song.volume < targetVolume)
				{
					// The step is the whole change divided by the fade time, per second. Fading 0
					// to 1 over 4 s adds 0.25 times deltaTime each frame.
					song.volume += (targetVolume - startVolume)/fadeTime * Time.deltaTime;
				}
				else
				{
					song.volume = targetVolume;
					Finish();
				}
			}
			else
			{
				if(song.volume > targetVolume)
				{
					song.volume -= (startVolume - targetVolume)/fadeTime * Time.deltaTime;
				}
				else
				{
					song.volume = targetVolume;
					Finish();
				}
			}
		}
	}
}
