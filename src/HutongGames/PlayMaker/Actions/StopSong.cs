using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	/// <summary>
	/// Stops the music, with a fadeout time.
	/// </summary>
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Stop a song with a fade out time")]
	public class StopSong : FsmStateAction
	{
		[Tooltip("The song to stop.")]
		public AudioSource song;

		[Tooltip("The fade out time in seconds.")]
		public float fadeTime;
				
		public override void OnEnter()
		{
			if(song == null)
			{
				Debug.Log("You need to assign an Audio Source for the main song");
				Finish();
				return;
			}
		}
		
		public override void OnUpdate()
		{
			// If a fade out time of 0, just stop the song
			if(fadeTime == 0)
			{
				song.Stop();
				Finish();
				return;
			}

			// The fade assumes a starting volume of 1; example: fadeTime 2 lowers volume by 0.5
			// per second.
			float fadeOutSpeed = 1.0f / fadeTime;

			// We need to lower the volume, main song is on
			if(song.volume > 0)
			{
				song.volume -= fadeOutSpeed * Time.deltaTime;
			}
			else
			{
				song.Stop();
				// Volume is restored after stopping so the next play of this source starts at full
				// volume.
				song.volume = 1.0f;
				Finish();
			}
		}
	}
}
