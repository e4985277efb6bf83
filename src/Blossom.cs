/*
 * A value type that records whether a blossom holds a seed and which Guid it holds. Seeding an
 * already seeded blossom logs an error but still overwrites the Guid, and FreeSeed resets both
 * fields.
 */
using System;
using UnityEngine;

public struct Blossom
{
	public bool IsSeeded
	{
		get;
		private set;
	}
	
	public Guid SeedSeed
	{
		get;
		private set;
	}
	
	public void SeedWith (Guid seedSeed)
	{
		if (IsSeeded) {
			Debug.LogError ("Don't seed a blossom which is already seeded with seed seed.");
		}
		IsSeeded = true;
		SeedSeed = seedSeed;
	}
	
	public void SeedWith (Guid seedSeed, PlantBudFlower flower)
	{
		if (IsSeeded) {
			Debug.LogError ("Don't seed a blossom which is already seeded with seed seed.");
		}
		IsSeeded = true;
		SeedSeed = seedSeed;
	}
	
	public void FreeSeed ()
	{
		SeedSeed = Guid.Empty;
		IsSeeded = false;
	}
}
