using UnityEngine;

/// <summary>
/// Starts playing a particle effect as soon as an item spawns.
/// 
/// Should rest on a child attached to the true recyclable item -> will not be noticed.
/// 
/// Checks every frame that it has finished, and then shuts down the item.
/// 
/// Should attach this to an empty object under said recyclable holding a particle effect.
/// </summary>

public class ParticleEffectOnSpawn : StartUpShutDownBehaviour
{
	public ParticleSystem myParticleSystem;

	public float forceShutDownTime = -1f;
	private float timer;

	public override void OnStartUp(RecycleableItem ri, int seed)
	{
		base.OnStartUp(ri, seed);

		// Playing here makes isPlaying true before the first Update check, so the item isn't shut
		// down at once.
		myParticleSystem.Play();
		// Zero or below disables the forced stop, and only positive values count down.
		timer = forceShutDownTime;
	}

	void Update()
	{
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				myParticleSystem.Stop();
				MyRecycleableItem.ShutDownRecycleable();
				return;
			}
		}

		if (!myParticleSystem.isPlaying && MyRecycleableItem != null)
			MyRecycleableItem.ShutDownRecycleable();
	}
}
