/*
 * Holds the simulated state of one world cell, covering its plant, seed, moisture and terrain
 * facts, and advances it by elapsed seconds in UpdateStatusOccasional. A plant draws nutrition
 * from nearby cells through WorldStatus. It gains health while it feeds and is younger than its
 * maximum age, and otherwise loses health. It ages faster when unhealthy, grows toward full scale
 * and matures its flowers once its scale passes MIN_PLANT_LIFE_FOR_BLOSSOMS. A seed sprouts in an
 * empty cell unless it is held in stasis while moisture is low. Moisture decays only for cells
 * less than WET_ZONE above the water level.
 */
using UnityEngine;
using System;

public class WorldCellStatus
{
    // SETTINGS ================================================================
    const float NUTRITION_DECAY_RATE = 0.00000096450617f;

    const float WET_ZONE_NUT_DECAY_PERCENT = 0.5f;
    public const float MIN_PLANT_LIFE_FOR_BLOSSOMS = 0.85f;

    const float WET_ZONE = 5f;
    public const float UNDERWATER_TOLERANCE = 0f;
    public const float STEEPNESS_MAX_FOR_GRASS = 0.9f;
    // DATA STORAGE ============================================================

    public DateTime LastTimeStamp { get; set; }

    public bool IsReserved { get; set; }

    public Guid PlantType { get; set; }
    public float PlantScale { get; set; }
    public float PlantHealth { get; set; }
    public float[] PlantFlowerMaturity { get; set; }
    public Guid SeedType { get; set; }
    public bool SeedIsInStasis { get; set; }
    public bool PlantDying { get; set; }
    public float PlantAge { get; set; }
    public bool PlantDead { get; set; }

    public float Moisture { get; set; }

    public Vector3 CellPosition { get; set; }
    public float CellHeight { get; set; }
    public float FromWaterLevel { get; set; }
    public bool IsWet { get; set; }
    public bool IsUnderWater { get; set; }
    public float CellSteepness { get; set; }

    public WorldCellStatus()
    {
        // Sized once to the maximum flower count, and never reallocated by this class.
        PlantFlowerMaturity = new float[PlantBudFlower.MAX_FLOWERS_PER_PLANT];
    }

    /// <summary>
    /// Without force, the call is ignored when a seed is already present or the cell is reserved;
    /// with force, any existing seed is overwritten.
    /// </summary>
    public void TryToPlaceSeed(Guid seedID, bool force, bool putInStasis)
    {
        if (SeedType != Guid.Empty && force == false)
        {
            return;
        }

        if (force == false && IsReserved == true)
        {
            return;
        }

        SeedType = seedID;
        SeedIsInStasis = putInStasis;
    }

    /// <summary>
    /// Flower maturity is left as it was, unlike in ResetPlant.
    /// </summary>
    public void ForcePlant(Guid plantID, float life)
    {
        PlantType = plantID;
        PlantScale = life;
        PlantHealth = 1;
        PlantDead = false;
        PlantAge = 0;
    }

    public void TotalReset()
    {
        PlantType = Guid.Empty;

        // Stamping the current time makes the next update see almost no elapsed time.
        LastTimeStamp = TimeController.GetTime();

        SeedType = Guid.Empty;
        PlantAge = 0;
        PlantDead = false;
        PlantHealth = 2;
        PlantScale = 0;
        SeedIsInStasis = false;
        for (int i = 0; i < PlantFlowerMaturity.Length; i++)
        {
            PlantFlowerMaturity[i] = 0;
        }

    }

    public void DestroyAnyPlant()
    {
        PlantType = Guid.Empty;
    }

    public void UpdateStatusOccasional(float timeStep, WorldStatus worldStatus, int myIndex)
    {
        // Do Plant Stuff
        if (PlantType != Guid.Empty)
        {
            // Get same Guid
            PlantProperties pp = PlantDatabase.PropertiesByGuid[PlantType];

            //CELL RANGE -- increase range with size 
            int CELL_RANGE = (int)(pp.nutritionCellRange * PlantScale);

            // NUTRITION SOAKING RATE -- increase soaking efficiency with wider spread
            float NUTRITION_SOAKING_RATE = pp.nutritionSoakingRatePerHour * Mathf.Lerp(pp.nutritionCellRange * 2 + 1, 1, PlantScale);

            // STURDINESS -- decrease sturdiness at earlier life stages
            int sturdiness = (int)(pp.hardiness * PlantScale);

            // Divides the per-hour rate by 3600 to get a per-second rate, then multiplies by the
            // elapsed seconds.
            float soakedUp = worldStatus.SoakUpNutrition((NUTRITION_SOAKING_RATE / 60f / 60f) * timeStep, myIndex, CELL_RANGE);


            if (soakedUp > 0 && PlantAge < pp.minutesOfLifeMax)
            {
                PlantHealth = Mathf.Min(1, PlantHealth + soakedUp * pp.nutritionToHealthEfficiency);
            }
            else
            {
                // Health drops by 1/36000 per second divided by (1 + sturdiness), so with
                // sturdiness 0 a plant at full health reaches 0 in 10 hours.
                PlantHealth = Mathf.Max(0, PlantHealth - ((1f / 10f / 60f / 60f) / (1 + sturdiness)) * timeStep);
            }

            // Age is in minutes, scaled from 1x at full health to 10x at zero health, times a
            // random factor between 0 and 2.
            PlantAge += (timeStep / 60f) * ((1 - PlantHealth) * 9 + 1) * UnityEngine.Random.value * 2;

		    
            // A plant dies only when it is both past its maximum age and at zero health.
            if(PlantAge >= pp.minutesOfLifeMax && PlantHealth <= 0)
            {
                PlantDead = true;
            }
            

            // A plant at health 1 grows from scale 0 to 1 in minutesToFullSize minutes.
            PlantScale = Mathf.Min(1, PlantScale + ((timeStep * PlantHealth) / pp.minutesToFullSize / 60f));

            if (PlantScale > MIN_PLANT_LIFE_FOR_BLOSSOMS)
            {
                for(int i = 0; i < PlantFlowerMaturity.Length; i++)
                {
                    PlantFlowerMaturity[i] = Mathf.Min(1, PlantFlowerMaturity[i] + ((timeStep * PlantHealth) / PlantDatabase.PropertiesByGuid[PlantType].minutesToBlossom / 60f));
                }
            }

        }

        // Check within seed rain region
        if (SeedType != Guid.Empty)
        {
            if (PlantType == Guid.Empty)
            {
                // A seed held in stasis waits until moisture is above 0.5; any other seed sprouts
                // on the next update.
                if (SeedIsInStasis == false || Moisture > (0.5f))
                {
                    // Move seed plants!
                    RecyclingCentre.CreateNew("RC_Sprout", CellPosition);

                    PlantType = SeedType;
                    ResetPlant();
                    SeedType = Guid.Empty;
                    SeedIsInStasis = false;
                }
            }
            else
            {
                // A seed that lands in a cell that already has a plant is discarded.
                SeedType = Guid.Empty;
            }
        }

        // Hydration
        if (ApplicationOptions.WorldAlwaysHealthy)
        {
            Moisture = 1;
        }
        else
        {
            // Only cells less than 5 units above the water level lose moisture here.
            if (FromWaterLevel < WET_ZONE)
            {
                Moisture = Mathf.Max(0f, Moisture - (timeStep * NUTRITION_DECAY_RATE));
            }
        }

    }

    public void ResetPlant()
    {
        // This does nothing when no plant type is set.
        if (PlantType != Guid.Empty)
        {
            PlantScale = PlantDatabase.PropertiesByGuid[PlantType].startScale;
            for (int i = 0; i < PlantFlowerMaturity.Length; i++)
            {
                PlantFlowerMaturity[i] = 0;
            }

            PlantHealth = 1;
            PlantDead = false;
            PlantAge = 0;
        }

    }


    public void ReceiveLifeRadiation(float amount)
    {
        // This can only raise moisture, never lower it.
        Moisture = Mathf.Max(Moisture, amount);
    }

}
