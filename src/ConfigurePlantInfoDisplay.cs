/*
 * Fills the plant info labels from the plant under Shu and the world cell Shu last stood on, and
 * changes nothing when no plant is under Shu.
 */
using UnityEngine;

public class ConfigurePlantInfoDisplay : MonoBehaviour {

	public UILabel plantName;
	public UILabel growth;
	public UILabel gas;
	public UILabel soil;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void ConfigureDisplay(Shu myShu){

		if(myShu.HasPlantUnder){
			PlantRoot root = myShu.GetPlantUnder();
			plantName.text = root.ThePlantProperties.plantName;

			WorldCellStatus cell = myShu.LastNearestWorld.MyWorldStatus.CellStatus[myShu.LastCellIndexOnWorld];
			// P1 formats as a percentage with one decimal, so a scale of 0.4567 shows as about
			// 45.7%.
			growth.text = "Growth: " + cell.PlantScale.ToString("P1");

			gas.text = "Gas: " + root.ThePlantProperties.cloudColour + " x " + root.ThePlantProperties.cloudContributionRate;

			if(cell.IsUnderWater){
				soil.text = "Soil: Under Water";
			}else if(cell.IsWet){
				soil.text = "Soil: Wet";
			}else{
				soil.text = "Soil: Dry";
			}
		}

	}
}
