using UnityEngine;

/// <summary>
/// Attach this to a recyclable item trunk to play the attached audioSource
/// at time of OnStartUp (spawn).
/// </summary>

public class PlayAudioOnSpawn : StartUpShutDownBehaviour
{
	public AudioSource audioSource;

	public override void OnStartUp(RecycleableItem ri, int seed)
	{
		base.OnStartUp(ri, seed);

		// Runs on every OnStartUp, so each respawn of the pooled item plays the sound again.
		audioSource.Play();
	}
} 
