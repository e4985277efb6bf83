/*
 * When the item starts up, rotates it to the orientation of the cell that owns its plant bud's
 * root.
 */
using UnityEngine;

public class AlignToPlant : StartUpShutDownBehaviour {
	public PlantBudBase myPlantBud;
	
	public override void OnStartUp (RecycleableItem ri, int seed)
	{
		base.OnStartUp (ri, seed);
		
		MyTransform.rotation = myPlantBud.MyRoot.OwningCell.CellToWorldRotation;
	}
}
