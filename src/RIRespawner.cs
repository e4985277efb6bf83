/*
 * Spawns one recyclable item at each starting transform when a randomised delay runs out, first
 * shutting down the batch it spawned last time. OnStartUp resets the delay and runs a zero-time
 * step, and Update counts it down. Items can be parented to their transform, and physics items get
 * a rotated, jittered starting velocity. Repeat decides whether spawning goes on after the first
 * batch.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Recyclable item respawner.
/// </summary>
public class RIRespawner : StartUpShutDownBehaviour {
	public List<Transform> StartingTransform = new List<Transform>();
	public float Delay = 1;
	public Vector2 InitialVelocity;
	public Vector2 SpeedVariation = new Vector2(0, 0);
	public float DelayVariation;
	public bool Repeat;

	public bool spawn;

	private float _delayCounter;

	public int seed;
	public bool randomSeed = true;

	public bool makeChild;
	public string recyclingCentreName = "Recycling Centre";

	private List<RecycleableItem> lastItems = new List<RecycleableItem>();

	public void Init(){
		// Delay plus jitter centred on zero: with Delay 1 and DelayVariation 0.4 the counter
		// starts between 0.8 and 1.2.
		_delayCounter = Delay + UnityEngine.Random.value * DelayVariation - DelayVariation / 2;
	}

	public override void OnStartUp(RecycleableItem ri, int seed)
	{
		base.OnStartUp(ri, seed);

		Init();

		UpdateByTime(0);
	}

	private void UpdateByTime(float timePassed)
	{
		if(!spawn)
			return;

		_delayCounter -= timePassed;

		if (_delayCounter <= 0)
		{
			// remove old ones.
			foreach(RecycleableItem ri in lastItems)
			{
				ri.ShutDownRecycleable();
			}

			lastItems.Clear();

			for (int i = 0; i < StartingTransform.Count; i++)
			{
				if (randomSeed)
				{
					// Each item gets a fresh seed, which overwrites the public field.
					seed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
				}

				RecycleableItem ri = RecyclingCentre.CreateNew(recyclingCentreName, StartingTransform[i].position, Quaternion.identity, seed);
				if(makeChild && ri != null)
				{
					ri.transform.parent = StartingTransform[i];
				}

				if (ri is PhysxRecycleableObject)
				{
					// Apply initial velocity
					Vector3 lastVel = StartingTransform[i].rotation * (Vector3)InitialVelocity;
					// This jitter is centred on zero and added in world axes after the rotation.
					lastVel += new Vector3(SpeedVariation.x * (UnityEngine.Random.value) - SpeedVariation.x/2, SpeedVariation.y * (UnityEngine.Random.value) - SpeedVariation.y/2, 0f);

					PhysxRecycleableObject physxRO = (PhysxRecycleableObject)ri;
					Rigidbody rb = physxRO.RigidBody;

					rb.velocity = lastVel;
				}

				if (ri != null)
				{
					lastItems.Add(ri);
				}
			}

			Init();

			if (!Repeat)
			{
				spawn = false;
			}
		}
	}

	void Update()
	{
		// The counter is only negative here if Init drew a negative value, e.g. Delay 0.1 with
		// DelayVariation 1 can give −0.4, which stops counting for good.
		if (_delayCounter < 0)
		{
			return;
		}

		UpdateByTime(Time.deltaTime);
	}
}
