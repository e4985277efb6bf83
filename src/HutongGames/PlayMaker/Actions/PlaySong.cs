/*
 * Plays a main song, optionally after an intro. With an intro, entry plays only the intro, and the
 * main song is scheduled once the intro is within 2 seconds of its end. The action finishes once
 * the main song is playing.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Play a song with an optional intro.")]
	public class PlaySong : FsmStateAction
	{
		[Tooltip("The intro piece for the song (optional).")]
		public AudioSource songIntro;
		
		[Tooltip("The main song, which can be set to loop or not.")]
		public AudioSource song;
		
		[Tooltip("Whether to loop the main song or not.")]
		public bool doLoop = true;
				
		public PlaySong()
		{
		}
		
		public override void OnEnter()
		{
			if(song == null)
			{
				Debug.Log("You need to assign an Audio Source for the main song");
				return;
			}
			
			if(songIntro != null)
			{
				songIntro.Stop();
				song.Stop();
				
				songIntro.Play();
				songIntro.loop = false;
			}
			else
			{
				song.Stop();
				
				song.loop = doLoop;
				
				song.Play();
			}
		}
		
		public override void OnUpdate()
		{
			if(song == null)
			{
				return;
			}
			
			if(songIntro != null && songIntro.time > (songIntro.clip.length-2))
			{
				// Adding the intro's remaining time to the DSP clock starts the song as the intro
				// ends. With 1.5 s left, it starts 1.5 s from now.
				song.PlayScheduled(AudioSettings.dspTime + (songIntro.clip.length - songIntro.time));
				song.loop = doLoop;
			}
			
			if(song.isPlaying)
			{
				Finish();
			}
		}
	}
}
