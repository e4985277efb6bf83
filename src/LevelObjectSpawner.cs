/*
 * Chooses and runs robot spawn models per chamber. RobotSpawnOptions picks a model by chamber
 * thresholds, and a model spawns its robots one call at a time at points counted back from the end
 * of the chamber's walk path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RobotSpawnOptions : MonoBehaviour
{
    public List<RobotSpawnModel> spawnModels = new List<RobotSpawnModel>();
    public List<int> chamberThresholds = new List<int>();

    /// <summary>
    /// Keeps the last index whose threshold is at most the chamber, checking only up to the shorter
    /// list: thresholds [0,3,6] and chamber 4 give 1. Defaults to 0, or returns -1 when there are
    /// no models.
    /// </summary>
    public int GetMatchingModelIndex(int chamber)
    {
        int index = 0;
        for (int i=0; i<chamberThresholds.Count && i<spawnModels.Count; i++)
        {
            if (chamberThresholds[i] <= chamber)
            {
                index = i;
            }
        }

        if (spawnModels.Count == 0)
        {
            return -1;
        }
        else
        {
            return index;
        }
    }
}

public class RobotSpawnModel : MonoBehaviour
{
    public int numberToSpawn;

    public string roboRecyclingCentre = "RC_Robot";
    public RobotPositioningMode positioningMode;
    public float robotSpacingEndBuffer = 0.05f;
    public float robotSpacing = 0.05f;
    public float robotSpacingRandomness = 0.02f;

    public RobotSpawnOrder spawnOrder = RobotSpawnOrder.PickRandomly;
    public int robotsToSpawn = 3;
    int robotsSpawned = 0;

    /// <returns>true if it has more robots to spawn</returns>
    public bool SpawnRobot(CellMapContext context, RandomWalkPath path)
    {
        if (robotsSpawned == robotsToSpawn)
        {
            return false;
        }

        Vector3 spawnPosition = GetNextSpawnLocation(context, path);

        // spawn the robot
        var robot = RecyclingCentre.CreateNew(roboRecyclingCentre, spawnPosition);
        // A failed creation leaves the count unchanged and returns true, so the caller retries.
        if (robot != null)
        {
            robotsSpawned++;

            if (robotsSpawned == robotsToSpawn)
            {
                return false;
            }
        }

        return true;
    }

    public void ResetSpawning()
    {
        robotsSpawned = 0;
    }

    Vector3 GetNextSpawnLocation(CellMapContext context, RandomWalkPath path)
    {
        switch(positioningMode)
        {
            case RobotPositioningMode.SpacedFromPathEnd:
                return GetPosSpacedFromPathEnd(context, path);
        }

        throw new NotImplementedException();
    }

    Vector3 GetPosSpacedFromPathEnd(CellMapContext context, RandomWalkPath path)
    {
        // Fraction of the path counted back from its end: spacing for each robot already spawned,
        // plus the end buffer, plus jitter centred on zero. With the defaults and two robots
        // spawned this is 0.14 to 0.16, so on a 100-step path the index is about 84.
        float pathPos = robotSpacing * robotsSpawned +
            robotSpacingEndBuffer +
            (UnityEngine.Random.value * robotSpacingRandomness) - robotSpacingRandomness * 0.5f;

        int pathIndex = path.Steps.Count - 1 - (int)(path.Steps.Count * pathPos);

        Cell step = path.Steps[pathIndex];
        Vector3 world = context.GetCellInContext(step.x, step.y);

        return world;
    }
}
