/*
 * Spawns one of four pooled soil sound objects at a world position through RecyclingCentre, with
 * one picker for nourish sounds and one for normal sounds. Each picker keeps its own last choice
 * in static fields, so the two histories never mix.
 */
using UnityEngine;

public static class EnvironmentSoilSounds
{
	private static int lastSound;
	
	private static int currentNormalSound;
	
	private static int lastNormalSound;
	
	private static int currentSound = 0;
	
	public static void PlayNourishSound(Vector3 position) 
	{
		// The integer Random.Range excludes its upper bound, so this draws 1 to 3. A repeat of the
		// last pick is bumped by one, e.g. last 3 and draw 3 gives 4, which is the only way sound
		// 4 is chosen.
		currentSound = Random.Range (1, 4);
		if(lastSound == currentSound)
		{
			currentSound++;	
		}
		if(currentSound > 4)
		{
			currentSound = 1;
		}
		
		if(currentSound == 1)
		{
			RecyclingCentre.CreateNew("RC_SoilSound1", position);	
		}
		else if(currentSound == 2)
		{
			RecyclingCentre.CreateNew("RC_SoilSound2", position);	
		}
		else if(currentSound == 3)
		{
			RecyclingCentre.CreateNew("RC_SoilSound3", position);	
		}
		else if(currentSound == 4)
		{
			RecyclingCentre.CreateNew("RC_SoilSound4", position);	
		}
		
		lastSound = currentSound;
	}
	
	public static void PlayNormalSound(Vector3 position) 
	{
		currentNormalSound = Random.Range (1, 4);
		if(lastNormalSound == currentNormalSound)
		{
			currentNormalSound++;	
		}
		if(currentNormalSound > 4)
		{
			currentNormalSound = 1;
		}
		
		if(currentNormalSound == 1)
		{
			RecyclingCentre.CreateNew("RC_SoilSoundNormal1", position);	
		}
		else if(currentNormalSound == 2)
		{
			RecyclingCentre.CreateNew("RC_SoilSoundNormal2", position);	
		}
		else if(currentNormalSound == 3)
		{
			RecyclingCentre.CreateNew("RC_SoilSoundNormal3", position);	
		}
		else if(currentNormalSound == 4)
		{
			RecyclingCentre.CreateNew("RC_SoilSoundNormal4", position);	
		}
		
		lastNormalSound = currentNormalSound;
	}
}
