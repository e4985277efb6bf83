/*
 * Plays its AudioSource each time the pool starts it up, and calls ShutDownRecycleable on its item
 * once the clip stops.
 */
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class SoundEffect : StartUpShutDownBehaviour 
{
	private AudioSource myAudioSource;
	
	public override void OnStartUp (RecycleableItem ri, int seed)
	{
		base.OnStartUp (ri, seed);
		if(myAudioSource == null)
		{
			myAudioSource = GetComponent<AudioSource>();
		}
		myAudioSource.Play();
	}
	
	void Update()
	{
		// Null until the first start-up, so nothing shuts down before it has played.
		if(myAudioSource == null)
		{
			return;
		}
		
		if(!myAudioSource.isPlaying)
		{
			MyRecycleableItem.ShutDownRecycleable();
		}
	}
}
