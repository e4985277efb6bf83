/*
 * Plays a base song layer with a second layer kept in step with it. Holding P or a three-finger
 * touch fades the second layer out over the transition time; otherwise it fades back to full.
 * Pressing L or a four-finger touch jumps both layers to 200000 samples before the clip end. It
 * never finishes on its own.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	[Tooltip("Play a song with two layers.")]
	public class PlaySongMultiLayer : FsmStateAction
	{
		[Tooltip("The base layer for the song in a compressed format.")]
		public AudioSource baseLayer;
		
		[Tooltip("Whether to loop the main song or not.")]
		public bool doLoop = true;
		
		[Tooltip("The second layer in PCM format.")]
		public AudioSource secondLayer;
		
		[Tooltip("How long it takes for the second layer to fade in and out.")]
		public float layerTransitionTime = 1;
		
		public PlaySongMultiLayer()
		{
		}
		
		public override void OnEnter()
		{
			if(baseLayer == null)
			{
				Debug.Log("You need to assign an Audio Source for the base song");
				return;
			}
			
			baseLayer.loop = doLoop;
			secondLayer.loop = false;
			baseLayer.Play();
	
		}
		
		public override void OnUpdate()
		{
			if(baseLayer == null)
			{
				return;
			}
			
			// Under 1000 samples the base layer has just started or wrapped. That is when the
			// second layer is restarted at the base layer's position.
			if(doLoop && baseLayer.timeSamples < 1000)
			{
				secondLayer.Stop();
				secondLayer.timeSamples = baseLayer.timeSamples;
				secondLayer.Play();
			}
			
			if(Input.GetKey(KeyCode.P) || Input.touchCount == 3)
			{
				if(secondLayer.volume <= 0)
				{
					secondLayer.volume = 0;
				}
				else
				{
					secondLayer.volume -= (1/layerTransitionTime * Time.deltaTime);
				}
			}
			else
			{
				if(secondLayer.volume >= 1)
				{
					secondLayer.volume = 1;
				}
				else
				{
					secondLayer.volume += (1/layerTransitionTime * Time.deltaTime);
				}
			}
			
			if(Input.GetKeyDown(KeyCode.L) || Input.touchCount == 4)
			{
				baseLayer.Stop();
				baseLayer.timeSamples = baseLayer.clip.samples - 200000;
				secondLayer.Stop();
				secondLayer.timeSamples = baseLayer.clip.samples - 200000;
				
				baseLayer.Play();
			}
		}
	}
}
