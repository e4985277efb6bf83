/*
 * Forces the root's target plant scale to full size every frame.
 */
using UnityEngine;

public class PlantRootMakeLife1 : StartUpShutDownBehaviour
{
	public PlantRoot myRoot;

	void Update()
	{
		myRoot.TargetPlantScale = 1f;
	}

}
