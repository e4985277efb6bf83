/*
 * Plays a game object's audio clip. Without looping, it plays once and finishes on entry. With
 * looping, it never finishes, and each frame it jumps back to the start sample once playback nears
 * the end sample.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Play a song specifying two loop points")]
	public class PlaySongAdvancedLoop : FsmStateAction
	{
		public GameObject go;
		public bool doLoop;
		public int loopStartSample;
		public int loopEndSample = -1;
		/// <summary>
		/// The margin before the end sample at which the jump happens. At 44.1 kHz this is about 23
		/// ms.
		/// </summary>
		int safetySamples = 1000;
				
		public PlaySongAdvancedLoop()
		{
		}
		
		public override void OnEnter()
		{
			if(go.audio.clip == null)
			{
				Debug.Log(go + " is missing an audio clip.  Please assign one.");
				return;
			}
			
			if(!doLoop)
			{
				go.audio.loop = false;
				go.audio.Play();
				
				Finish();
			}
			
			if(doLoop)
			{
				go.audio.Play();
			}
		}
		
		public override void OnUpdate()
		{
			if(go.audio.clip == null)
			{
				return;
			}
			
			// The default -1 end sample stands for the clip's end.
			if(go.audio.timeSamples >= (loopEndSample < 0 ? go.audio.clip.samples : loopEndSample) - safetySamples)
			{
				Debug.Log("Sample just before loop: " + go.audio.timeSamples);
				go.audio.Stop();
				// Setting timeSamples between Stop and Play restarts playback from the loop start.
				go.audio.timeSamples = loopStartSample;
				go.audio.Play();
				Debug.Log("Sample just after loop: " + go.audio.timeSamples);
			}
		}
	}
}
