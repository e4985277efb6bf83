/*
 * Sets the soil label from the status of the world cell the given Shu was last nearest. Under
 * water is checked first, so it wins over wet, which wins over dry.
 */
using UnityEngine;

public class ConfigureDefaultInfoDisplay : MonoBehaviour {

	public UILabel atmosphere;
	public UILabel soil;
	
	public void ConfigureDisplay ( Shu myShu ) {
		
		WorldCellStatus status = myShu.LastNearestWorld.MyWorldStatus.CellStatus[myShu.LastCellIndexOnWorld];
		
		if(status.IsUnderWater) {
			
			soil.text = "Soil: Under Water";
			
		} else {
			
			if(status.IsWet) {
				
				soil.text = "Soil: Wet";
				
			} else {
				
				soil.text = "Soil: Dry";
				
			}
			
		}
		
		
	}
	
	
}
