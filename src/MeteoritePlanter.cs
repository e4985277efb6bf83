/*
 * Plants seeds around a cell on the far side of the world from the first master driver.
 * DoPlantingNow picks the centre cell, lands the meteorite visual there and plants on it and its
 * neighbours. PlantOnCell places a random land plant, sets moisture to 1 and, if set to, destroys
 * the cell's plant.
 */
using UnityEngine;

public class MeteoritePlanter : MonoBehaviour {
    public int plantingRadius = 2;
    public string[] landPlants;
    public string[] waterPlants;
    public string[] shorePlants;
    public bool destroyExisting;

    public MeteoriteLanded mLanded;

    public void DoPlantingNow() {
        if (Folk.MasterDriver == null || Folk.MasterDriver.Count < 1) {
            return;
        }

        WorldInstance world = Folk.MasterDriver[0].LastNearestWorld;
        int index = Folk.MasterDriver[0].LastCellIndexOnWorld;
        if (world == null) return;

        // Random.Range on ints excludes its maximum. With 100 cells the offset is 25 to 74,
        // wrapped back into range, so the spot lies roughly opposite the driver.
        int plantingIndex = world.MyWorldStatus.WrapCellIndex(index + Random.Range(world.NumCells/4, (world.NumCells/4)*3));
        if (mLanded != null) {
            mLanded.Land(world, world.WorldCells[plantingIndex]);
        }
        PlantOnCell(world.MyWorldStatus.CellStatus[plantingIndex]);

        // d steps by 2, so a plantingRadius of 2 plants only at ±1, and a radius of 4 plants at ±1
        // and ±3.
        for (int d = 1; d < plantingRadius; d += 2) {
            PlantOnCell(world.MyWorldStatus.CellStatus[world.MyWorldStatus.WrapCellIndex(plantingIndex + d)]);
            PlantOnCell(world.MyWorldStatus.CellStatus[world.MyWorldStatus.WrapCellIndex(plantingIndex - d)]);
        }

    }

    private void PlantOnCell(WorldCellStatus cellStatus) {
        int r = -1;
            
        r = Random.Range(0, landPlants.Length);
        PlantOnCell(cellStatus, landPlants[r]);    
    }

    private void PlantOnCell(WorldCellStatus cellStatus, string plantName) {
        PlantProperties props = PlantDatabase.PlantExists(plantName) ? PlantDatabase.PropertiesByName[plantName] : null;
        if (props != null) {
			cellStatus.TryToPlaceSeed(props.guid, false, false);
        } else {
            Debug.LogWarning("Never heard of plant: " + plantName);
        }
        cellStatus.Moisture = 1;
        if (destroyExisting) {
            cellStatus.DestroyAnyPlant();
        }
    }
}
