/*
 * Static helpers that edit world cell state directly. They scatter grown plants or seeds at random
 * over a named world, soak every cell with moisture, reset every registered world and the event
 * save data, or clear all plants. The random scattering picks from thirty land plants looked up by
 * name in PlantDatabase and draws cells independently, so the same cell can be hit more than once.
 * The parameterless overloads target the world named Earth 2 with fixed counts, and each helper
 * that looks a world up by name returns quietly when that name is not registered.
 */
using UnityEngine;

public static class HeyShuDefaults
{
    public static void ForcePlantsHugeStyle()
    {
        // Defaults are the world Earth 2 and 200 placements.
        ForcePlantsHugeStyle("Earth 2", 200);
    }

    public static void ForcePlantsHugeStyle(string worldName, int numSeeds)
    {
        WorldInstance wi = Universe.FindWorldByName(worldName);

        if (wi == null)
            return;

        // The table has thirty fixed entries, so plantIndex below ranges over 0 to 29.
        PlantProperties[] plants = new PlantProperties[30];
        plants[0] = PlantDatabase.PropertiesByName["Land Plant 01"];
        plants[1] = PlantDatabase.PropertiesByName["Land Plant 02"];
        plants[2] = PlantDatabase.PropertiesByName["Land Plant 03"];
        plants[3] = PlantDatabase.PropertiesByName["Land Plant 04"];
        plants[4] = PlantDatabase.PropertiesByName["Land Plant 05"];
        plants[5] = PlantDatabase.PropertiesByName["Land Plant 06"];
        plants[6] = PlantDatabase.PropertiesByName["Land Plant 07"];
        plants[7] = PlantDatabase.PropertiesByName["Land Plant 08"];
        plants[8] = PlantDatabase.PropertiesByName["Land Plant 09"];
        plants[9] = PlantDatabase.PropertiesByName["Land Plant 10"];
        plants[10] = PlantDatabase.PropertiesByName["Land Plant 11"];
        plants[11] = PlantDatabase.PropertiesByName["Land Plant 12"];
        plants[12] = PlantDatabase.PropertiesByName["Land Plant 13"];
        plants[13] = PlantDatabase.PropertiesByName["Land Plant 14"];
        plants[14] = PlantDatabase.PropertiesByName["Land Plant 15"];
        plants[15] = PlantDatabase.PropertiesByName["Land Plant 16"];
        plants[16] = PlantDatabase.PropertiesByName["Land Plant 17"];
        plants[17] = PlantDatabase.PropertiesByName["Land Plant 18"];
        plants[18] = PlantDatabase.PropertiesByName["Land Plant 19"];
        plants[19] = PlantDatabase.PropertiesByName["Land Plant 20"];
        plants[20] = PlantDatabase.PropertiesByName["Land Plant 21"];
        plants[21] = PlantDatabase.PropertiesByName["Land Plant 22"];
        plants[22] = PlantDatabase.PropertiesByName["Land Plant 23"];
        plants[23] = PlantDatabase.PropertiesByName["Land Plant 24"];
        plants[24] = PlantDatabase.PropertiesByName["Land Plant 25"];
        plants[25] = PlantDatabase.PropertiesByName["Land Plant 26"];
        plants[26] = PlantDatabase.PropertiesByName["Land Plant 27"];
        plants[27] = PlantDatabase.PropertiesByName["Land Plant 28"];
        plants[28] = PlantDatabase.PropertiesByName["Land Plant 29"];
        plants[29] = PlantDatabase.PropertiesByName["Land Plant 30"];


        for (int i = 0; i < numSeeds; i++)
        {
            // Integer Random.Range excludes its maximum, so cellIndex stays within 0 to NumCells
            // minus one. Each draw is independent, so one cell may be forced several times in a
            // single call.
            int cellIndex = Random.Range(0, wi.MyWorldStatus.NumCells);
            int plantIndex = Random.Range(0, plants.Length);
            // The second argument lies between 0.85 and 1. For example, a Random.value of 0.4
            // gives 0.85 + 0.15 × 0.4 = 0.91.
            wi.MyWorldStatus.CellStatus[cellIndex].ForcePlant(plants[plantIndex].guid, Mathf.Lerp(0.85f, 1f, Random.value));

            //adding random flowers

            for (int index = 0; index < wi.MyWorldStatus.CellStatus[cellIndex].PlantFlowerMaturity.Length; index++)
            {
                // Every flower slot of the chosen cell gets a maturity from 0.55 to 0.85, since
                // float Random.Range includes both ends. This overwrites whatever value the slot
                // held.
                wi.MyWorldStatus.CellStatus[cellIndex].PlantFlowerMaturity[index] = Random.Range(0.55f, 0.85f);
            }
        }



    }

    public static void RainDownPlantsHugeStyle()
    {
        // Defaults are Earth 2 and 50 seeds.
        RainDownPlantsHugeStyle("Earth 2",50);
    }

    public static void RainDownPlantsHugeStyle(string worldName, int numSeeds)
    {
        WorldInstance wi = Universe.FindWorldByName(worldName);

        if (wi == null)
            return;

        //water everywhere
        for (int index = 0; index < wi.MyWorldStatus.NumCells; index++)
        {
            // Moisture is set to 1 on every cell before any seeding, just as WaterWorld does.
            wi.MyWorldStatus.CellStatus[index].Moisture = 1f;
        }
        
        // Same thirty-plant list as in ForcePlantsHugeStyle.
        PlantProperties[] plants = new PlantProperties[30];
        plants[0] = PlantDatabase.PropertiesByName["Land Plant 01"];
        plants[1] = PlantDatabase.PropertiesByName["Land Plant 02"];
        plants[2] = PlantDatabase.PropertiesByName["Land Plant 03"];
        plants[3] = PlantDatabase.PropertiesByName["Land Plant 04"];
        plants[4] = PlantDatabase.PropertiesByName["Land Plant 05"];
        plants[5] = PlantDatabase.PropertiesByName["Land Plant 06"];
        plants[6] = PlantDatabase.PropertiesByName["Land Plant 07"];
        plants[7] = PlantDatabase.PropertiesByName["Land Plant 08"];
        plants[8] = PlantDatabase.PropertiesByName["Land Plant 09"];
        plants[9] = PlantDatabase.PropertiesByName["Land Plant 10"];
        plants[10] = PlantDatabase.PropertiesByName["Land Plant 11"];
        plants[11] = PlantDatabase.PropertiesByName["Land Plant 12"];
        plants[12] = PlantDatabase.PropertiesByName["Land Plant 13"];
        plants[13] = PlantDatabase.PropertiesByName["Land Plant 14"];
        plants[14] = PlantDatabase.PropertiesByName["Land Plant 15"];
        plants[15] = PlantDatabase.PropertiesByName["Land Plant 16"];
        plants[16] = PlantDatabase.PropertiesByName["Land Plant 17"];
        plants[17] = PlantDatabase.PropertiesByName["Land Plant 18"];
        plants[18] = PlantDatabase.PropertiesByName["Land Plant 19"];
        plants[19] = PlantDatabase.PropertiesByName["Land Plant 20"];
        plants[20] = PlantDatabase.PropertiesByName["Land Plant 21"];
        plants[21] = PlantDatabase.PropertiesByName["Land Plant 22"];
        plants[22] = PlantDatabase.PropertiesByName["Land Plant 23"];
        plants[23] = PlantDatabase.PropertiesByName["Land Plant 24"];
        plants[24] = PlantDatabase.PropertiesByName["Land Plant 25"];
        plants[25] = PlantDatabase.PropertiesByName["Land Plant 26"];
        plants[26] = PlantDatabase.PropertiesByName["Land Plant 27"];
        plants[27] = PlantDatabase.PropertiesByName["Land Plant 28"];
        plants[28] = PlantDatabase.PropertiesByName["Land Plant 29"];
        plants[29] = PlantDatabase.PropertiesByName["Land Plant 30"];

        for (int i = 0; i < numSeeds; i++)
        {
            int cellIndex = Random.Range(0, wi.MyWorldStatus.NumCells);
            int plantIndex = Random.Range(0, plants.Length);

            // Unlike the forced path, this only attempts a seed placement, with both flags false.
            // Flower maturity is not touched.
            wi.MyWorldStatus.CellStatus[cellIndex].TryToPlaceSeed(plants[plantIndex].guid, false, false);
        }



    }


    public static void WaterWorld()
    {
        // The world name is fixed here, and no overload takes a name.
        WorldInstance wi = Universe.FindWorldByName("Earth 2");

        if (wi == null)
            return;

        //water everywhere
        for (int index = 0; index < wi.MyWorldStatus.NumCells; index++)
        {
            wi.MyWorldStatus.CellStatus[index].Moisture = 1f;
        }
    }

    public static void SetUniverseToDefault()
    {
        // Covers every registered world, not just Earth 2, before the event save data is replaced.
        for (int i = 0; i < Universe.AllWorldInstances.Count; i++)
        {
            Universe.AllWorldInstances[i].ResetStatusToDefaults();
        }

        // Assigned through the Universe setter, so the lazy load in its getter does not run for
        // this value.
        Universe.MyEventSaveData = EventSaveData.Default();
    }

    private static void Unused()
    {
        // The saved Shu tail seed size is zeroed and saved before the world lookup, so this part
        // happens even when Earth 2 is not registered.
        ShuStateSaveData.MyShuStateSaveData.TailSeedSize = 0f;
        ShuStateSaveData.MyShuStateSaveData.Save();
        WorldInstance wi = Universe.FindWorldByName("Earth 2");

        if (wi == null)
            return;


        for (int index = 0; index < wi.MyWorldStatus.NumCells; index++)
        {
            // Each cell is fully reset and then dried to moisture 0 before anything is planted.
            wi.MyWorldStatus.CellStatus[index].TotalReset();
            wi.MyWorldStatus.CellStatus[index].Moisture = 0f;
        }

        // Clears plants on every registered world, not only Earth 2.
        ResetAllPlants();

        PlantProperties plant = PlantDatabase.PropertiesByName["Twinkleberry"];
        PlantProperties plant2 = PlantDatabase.PropertiesByName["Bubbly Yellowbottom"];


        // Plants go to fixed cell indices. Some are forced with set values here, and the rest are
        // seeded with both flags true below.
        wi.MyWorldStatus.CellStatus[3].ForcePlant(plant.guid, 0.8f);

        wi.MyWorldStatus.CellStatus[5].ForcePlant(plant2.guid, 0.8f);
        wi.MyWorldStatus.CellStatus[6].ForcePlant(plant2.guid, 0.7f);
        wi.MyWorldStatus.CellStatus[7].ForcePlant(plant2.guid, 0.5f);

        PlantProperties nobbyweed = PlantDatabase.PropertiesByName["Nobbyweed"];
        PlantProperties twinkleBall = PlantDatabase.PropertiesByName["Twinkleberry"];
        wi.MyWorldStatus.CellStatus[217].ForcePlant(nobbyweed.guid, 0.7f);
        wi.MyWorldStatus.CellStatus[214].ForcePlant(twinkleBall.guid, 0.5f);

        PlantProperties bushy = PlantDatabase.PropertiesByName["Bunchbush"];
        wi.MyWorldStatus.CellStatus[206].TryToPlaceSeed(bushy.guid, true, true);

        wi.MyWorldStatus.CellStatus[18].TryToPlaceSeed(bushy.guid, true, true);

        var tippyTop = PlantDatabase.PropertiesByName["Wiggle Top"];
        wi.MyWorldStatus.CellStatus[198].TryToPlaceSeed(tippyTop.guid, true, true);

        var tree = PlantDatabase.PropertiesByName["Acer Saccharum"];
        wi.MyWorldStatus.CellStatus[46].TryToPlaceSeed(tree.guid, true, true);

        var weed = PlantDatabase.PropertiesByName["Spitweed"];
        wi.MyWorldStatus.CellStatus[34].TryToPlaceSeed(weed.guid, true, true);

        var palm = PlantDatabase.PropertiesByName["Winter Palm"];
        wi.MyWorldStatus.CellStatus[29].TryToPlaceSeed(palm.guid, true, true);

        var carrot = PlantDatabase.PropertiesByName["Aqua Carrots"];
        wi.MyWorldStatus.CellStatus[189].TryToPlaceSeed(carrot.guid, true, true);

        // Event data is replaced with a freshly constructed EventSaveData rather than
        // EventSaveData.Default(), and then ShuEventManager.ForceReInit is called.
        Universe.MyEventSaveData = new EventSaveData();
        ShuEventManager.ForceReInit();
    }

    public static void ResetAllPlants()
    {
        var worlds = Universe.AllWorldInstances;
        foreach (var world in worlds)
        {
            for (int i = 0; i < world.MyWorldStatus.NumCells; i++)
            {
                // Walks every cell of every registered world.
                world.MyWorldStatus.CellStatus[i].ResetPlant();
            }
        }
    }
}
