/*
 * Sets up a starting garden in a WorldStatus. Every cell is fully reset, then random cells get a
 * nearly mature plant and random cells get a stasis seed, each looked up by name in PlantDatabase
 * to get its guid. Last, health and moisture are set to zero on every cell. When the component is
 * reset, both name lists are filled with 90 generated names.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WorldDefaults : MonoBehaviour {
	public string[] preplantedPlantNames;
	public string[] stasisSeedPlantNames;
	public int preplantedCount = 12;
	public int stasisSeedCount = 12;



	void Start () {
	
	}

	void Reset() {
		int max = 90;
		preplantedPlantNames = new string[max];
		stasisSeedPlantNames = new string[max];
		for (int i=0; i < max; i++) {
			preplantedPlantNames[i]	= "Land Plant " + (i + 1).ToString ("00");
			stasisSeedPlantNames[i] = "Land Plant " + (i + 1).ToString ("00");
		}
	}

	public void ApplyDefaults(WorldStatus status) {
		for (int i=0; i < status.NumCells; i++) {
			status.CellStatus[i].TotalReset();
		}

		for (int i=0; i < preplantedCount; i++) {
			// The integer Random.Range excludes its maximum, so this picks a cell from 0 to
			// NumCells-1. The same cell can be picked more than once.
			int rand = Random.Range (0, status.NumCells);
			int randPlant = Random.Range (0, preplantedPlantNames.Length);
			status.CellStatus[rand].ForcePlant(PlantDatabase.PropertiesByName[preplantedPlantNames[randPlant]].guid, Mathf.Lerp (0.85f, 1f, Random.value));

			for (int j = 0; j < status.CellStatus[rand].PlantFlowerMaturity.Length; j++) {
				status.CellStatus[rand].PlantFlowerMaturity[j] = Random.Range (0.55f, 0.85f);
			}
		}

		for (int i=0; i < stasisSeedCount; i++) {
			int rand = Random.Range (0, status.NumCells);
			int randPlant = Random.Range (0, stasisSeedPlantNames.Length);
			status.CellStatus[rand].TryToPlaceSeed(PlantDatabase.PropertiesByName[stasisSeedPlantNames[randPlant]].guid, true, true);
		}

		// This runs after the planting and seeding, so every cell, including the planted ones,
		// ends up with zero health and moisture.
		for (int i=0; i < status.NumCells; i++) {
			status.CellStatus[i].PlantHealth = 0f;
			status.CellStatus[i].Moisture = 0f;
		}

	}

	
}
