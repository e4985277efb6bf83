/*
 * While the growth mode is Oscillate, swings a life value between minLife and maxLife at speed per
 * second. It feeds that value, clamped to startScale..1, to the root's TargetPlantScale; with the
 * defaults the range of 2 takes about 6.7 seconds each way.
 */
using UnityEngine;

public class PlantRootOscillateLife : StartUpShutDownBehaviour {

	public PlantRoot myRoot;

	public float minLife = -0.5f;
	public float maxLife = 1.5f;
	
	public float speed = 0.3f;
	float currentLife = -100;
	bool goingUp = true;

	public override void OnStartUp( RecycleableItem ri, int seed )
	{
		base.OnStartUp( ri, seed );
		
		if ( ApplicationOptions.PlantGrowthMode != PlantGrowthMode.Oscillate)
		{
			base.enabled = false;
		}

		goingUp = true;
		currentLife = 1;
		myRoot.TargetPlantScale = 1;
	}

	void Update ()
	{
		if ( ApplicationOptions.PlantGrowthMode != PlantGrowthMode.Oscillate)
		{
			base.enabled = false;
			return;
		}

		if ( myRoot.MyStem == null )
			return;

		if ( currentLife == -100f )
			currentLife = myRoot.ThePlantProperties.startScale;
			
		if ( goingUp )
		{
			currentLife += Time.deltaTime * speed;

			if ( currentLife >= maxLife )
			{
				currentLife = maxLife;
				goingUp = false;
			}
		}
		else
		{
			currentLife -= Time.deltaTime * speed;
			
			if ( currentLife <= minLife )
			{
				currentLife = minLife;
				goingUp = true;
			}
		}

		// Clamping makes the plant rest at each end while the value runs past the limits.
		myRoot.TargetPlantScale = Mathf.Clamp (currentLife, myRoot.ThePlantProperties.startScale, 1f);
	}
}
