/*
 * Picks the seed that a set of blossoms passes on. DistillBlossomFromSet averages the
 * hybridisation factor of the first numUsed blossoms' plant properties and uses it as the chance
 * of building a hybrid; otherwise it returns one of those blossoms unchanged. A hybrid is a new
 * PlantProperties assembled trait group by trait group from randomly chosen parents, then saved,
 * registered in PlantDatabase and seeded into a fresh Blossom.
 */
using UnityEngine;


public static class Seeding {
    /// <summary>
    /// Has a chance, based on the average hybridisation factor of the blossoms, of creating a hybrid. Else returns one of the blossoms at random.
    /// </summary>
    public static Blossom DistillBlossomFromSet(Blossom[] blossoms, int numUsed) {
        float hybridFactor = 0.0f;
        // Only the first numUsed entries count, so the array may be longer. For example, factors
        // 0.2 and 0.6 average to 0.4, a 40% hybrid chance, and an average of 0 never hybridises.
        for (int a = 0; a < numUsed; ++a) {
            hybridFactor += PlantDatabase.PropertiesByGuid[blossoms[a].SeedSeed].HybridisationFactor;
        }
        hybridFactor /= (float)numUsed;

        if (Random.value < hybridFactor) {
            return GenerateHybrid(blossoms, numUsed);
        }
        return PickRandom(blossoms, numUsed);
    }

    private static Blossom PickRandom(Blossom[] blossoms, int numUsed) {
        // Unity's integer Random.Range excludes its upper bound, so the index stays within
        // 0..numUsed-1.
        int index = Random.Range(0, numUsed);
        return blossoms[index];
    }

    public static Blossom GenerateHybrid(Blossom[] blossoms, int numUsed) {
        Blossom b;

        //now combine
        b = new Blossom();

        // The hybrid starts from a new plant record; every field copied below overwrites its
        // value, and fields not listed keep what NewPlant gave them.
        PlantProperties pp = PlantProperties.NewPlant();

        // One parent supplies the whole shape, growth, nutrition, flowering and naming group, so
        // those traits all come from the same plant.
        int p = UnityEngine.Random.Range(0, numUsed);

        pp.leafiness = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].leafiness;
        pp.startAngle = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].startAngle;
        pp.wiggliness = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].wiggliness;
        pp.hardiness = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].hardiness;
        pp.startScale = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].startScale;
        pp.MaxBudOrder = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].MaxBudOrder;
        pp.MaxBudDepth = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].MaxBudDepth;
        pp.MaxBudDepthMinusOrder = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].MaxBudDepthMinusOrder;
        pp.recyclingCentreStems = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].recyclingCentreStems;
        pp.Efficiency = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].Efficiency;
        pp.stemSubdivisions = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].stemSubdivisions;
        pp.stemThickness = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].stemThickness;
        pp.sizeStemBase = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].sizeStemBase;
        pp.recyclingCentreRoots = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].recyclingCentreRoots;
        pp.MinSlope = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].MinSlope;
        pp.MaxSlope = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].MaxSlope;
        pp.minutesOfLifeMax = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].minutesOfLifeMax;
        pp.minutesToFullSize = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].minutesToFullSize;
        pp.IsLargePlant = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].IsLargePlant;
        pp.sizeLeaf = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].sizeLeaf;
        pp.sizeFlower = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].sizeFlower;
        pp.twistAmount = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].twistAmount;
        pp.rhythmMultiplier = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].rhythmMultiplier;
        pp.AtmosContributionBase = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].AtmosContributionBase;
        pp.nutritionCellRange = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].nutritionCellRange;
        pp.nutritionSoakingRatePerHour = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].nutritionSoakingRatePerHour;
        pp.nutritionToHealthEfficiency = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].nutritionToHealthEfficiency;
        pp.angleDeviationOffshootMax = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].angleDeviationOffshootMax;
        pp.angleDeviationOffshootMin = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].angleDeviationOffshootMin;
        pp.angleDeviationStemMax = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].angleDeviationStemMax;
        pp.angleDeviationStemMin = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].angleDeviationStemMin;
        pp.angleShootTwist = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].angleShootTwist;
        pp.ChanceOfShoot = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].ChanceOfShoot;
        pp.LifeBeforeOffshootMin = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].LifeBeforeOffshootMin;
        pp.LifeBeforeOffshootMax = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].LifeBeforeOffshootMax;
        pp.cloudColour = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].cloudColour;
        pp.cloudContributionRate = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].cloudContributionRate;
        pp.plantNitro = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].plantNitro;
        pp.blossomNitro = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].blossomNitro;
        pp.plantGenus = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].plantGenus;
        pp.plantSpecies = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].plantSpecies;
        pp.offshootAngleType = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].offshootAngleType;
        pp.preferredOrientation = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].preferredOrientation;
        pp.preferredOrientationScale = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].preferredOrientationScale;
        pp.waterPlacementType = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].waterPlacementType;
        pp.BuildRoutineVersion = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].BuildRoutineVersion;
        pp.OffshootAccumMin = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].OffshootAccumMin;
        pp.OffshootAccumMax = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].OffshootAccumMax;
        pp.StepsBeforeBranch = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].StepsBeforeBranch;
        pp.Uprightedness = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].Uprightedness;

        // The name is rebuilt from the donor's genus and species, so it can equal an existing
        // plant's name.
        pp.plantName = pp.plantGenus + " " + pp.plantSpecies;

        pp.blossomsPerFlower = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].blossomsPerFlower;
        pp.maxFlowers = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].maxFlowers;

        pp.minutesToBlossom = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].minutesToBlossom;

        // A fresh parent draw for the trunk material, which can therefore come from a different
        // parent than the shape.
        p = Random.Range(0, numUsed);
        pp.TrunkMaterial = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].TrunkMaterial;


        // One draw covers every colour field, so the leaf, stem and flower palette comes from a
        // single parent.
        p = Random.Range(0, numUsed);
        pp.colourLeaf = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].colourLeaf;
        pp.colourStemThin = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].colourStemThin;
        pp.colourStemThick = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].colourStemThick;
        pp.colourFlowerA = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].colourFlowerA;
        pp.colourFlowerB = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].colourFlowerB;
        pp.colourFlowerBlossomGlow = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].colourFlowerBlossomGlow;
        pp.colourFlowerHueRange = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].colourFlowerHueRange;
        pp.colourLeafHueRange = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].colourLeafHueRange;

        p = Random.Range(0, numUsed);
        // The leaf pool gets its own independent parent draw.
        pp.recyclingCentreLeaves = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].recyclingCentreLeaves;

        p = Random.Range(0, numUsed);
        // This draw is shared by the potential-flower pool, the flower pool and, below, the
        // hybridisation factor, so a hybrid's flowers and its own hybrid chance come from one
        // parent.
        pp.recyclingCentrePotentialFlowers = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].recyclingCentrePotentialFlowers;

        pp.recyclingCentreFlowers = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].recyclingCentreFlowers;

        pp.HybridisationFactor = PlantDatabase.PropertiesByGuid[blossoms[p].SeedSeed].HybridisationFactor;
        pp.SaveAsCustomPlant();
        // Registering by guid lets PropertiesByGuid lookups, like the ones above, resolve the new
        // plant.
        PlantDatabase.PropertiesByGuid.Add(pp.guid, pp);
        // The name map keeps its first entry, so if this genus and species pair is already
        // registered, the hybrid is reachable by guid only.
        if (!PlantDatabase.PropertiesByName.ContainsKey(pp.plantName)) {
            PlantDatabase.PropertiesByName.Add(pp.plantName, pp);
        }

        // The returned blossom is new; none of the input blossoms are changed.
        b.SeedWith(pp.guid);
        return b;
    }
}
