using UnityEngine;

/// <summary>
/// Should rest on a child attached to the true recyclable item -> will not be noticed.
/// 
/// Checks every frame that it has finished, and then shuts down the item.
/// 
/// Should attach this to an empty object under said recyclable holding a particle effect.
/// </summary>

public class ParticleEffectAutoShutDown : StartUpShutDownBehaviour
{
	public ParticleSystem myParticleSystem;

	/// <summary>
	/// Zero or below disables the forced stop, and only positive values count down.
	/// </summary>
	public float forceShutDownTime = -1f;
	private float timer;

	public override void OnStartUp(RecycleableItem ri, int seed)
	{
		base.OnStartUp(ri, seed);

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

		// This never starts the system itself. If the system is not already playing, the item
		// shuts down on its first Update.
		if (!myParticleSystem.isPlaying && MyRecycleableItem != null)
			MyRecycleableItem.ShutDownRecycleable();
	}
}
