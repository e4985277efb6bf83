/*
 * Static registry of world instances. It keeps them in a list for iteration and the nearest-world
 * search, and in a dictionary keyed by worldName for lookup by name. It also holds the shared
 * event save data, a global rhythm value and a list of terrain materials. Callers add and remove
 * worlds through the register methods, which update both collections together.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Universe
{
    public static float Rhythm { get; set; }

    private static EventSaveData myEventSaveData;
    public static EventSaveData MyEventSaveData
    {
        get
        {
            // Loaded lazily on first read, so assigning null makes the next read load again.
            if (myEventSaveData == null) myEventSaveData = EventSaveData.Load();

            return myEventSaveData;
        }
        set
        {
            myEventSaveData = value;
        }
    }

    public static List<WorldInstance> AllWorldInstances
    {
        get
        {
            return allWorldInstances;
        }
    }
    private static List<WorldInstance> allWorldInstances = new List<WorldInstance>();
    private static Dictionary<string, WorldInstance> worldInstancesByName = new Dictionary<string, WorldInstance>();

    public static WorldInstance FindWorldByName(string name)
    {
        if (worldInstancesByName.ContainsKey(name))
        {
            return worldInstancesByName[name];
        }

        return null;
    }

    public static WorldInstance FindNearestWorldInstance(Vector3 point)
    {
        // minDist only matters once nearestIndex is set. The -1 check lets the first world win
        // regardless of its distance, and strict less-than keeps the earlier world on a tie.
        float minDist = 0f;
        int nearestIndex = -1;
        for (int i = 0; i < allWorldInstances.Count; i++)
        {
            if (allWorldInstances[i] == null)
            {
                // Entries that compare equal to null are pruned from the list in place. Stepping i
                // back re-examines the element that shifted into this slot.
                allWorldInstances.RemoveAt(i);
                i--;
                continue;
            }

            float dist = allWorldInstances[i].GetApproximateDistanceToPlanetSurface(point);
            if (nearestIndex == -1 || dist < minDist)
            {
                nearestIndex = i;
                minDist = dist;
            }
        }

        if (nearestIndex != -1)
        {
            return allWorldInstances[nearestIndex];
        }

        return null;
    }

    public static void RegisterWorldInstance(WorldInstance wi)
    {
        // A duplicate is logged but still added. A second world with an already used worldName
        // makes Dictionary.Add throw.
        if (allWorldInstances.Contains(wi))
        {
            Debug.LogError("Attempting to register a world instance twice. Don't do this.");
        }

        allWorldInstances.Add(wi);
        worldInstancesByName.Add(wi.worldName, wi);
    }

    public static void DeregisterWorldInstance(WorldInstance wi)
    {
        if (!allWorldInstances.Contains(wi))
        {
            Debug.LogError("Attempting to de-register a world instance which was never registered. Don't do this.");
        }

        // Removing an absent world changes neither collection, since both Remove calls just return
        // false.
        allWorldInstances.Remove(wi);
        worldInstancesByName.Remove(wi.worldName);
    }




    public static List<Material> TerrainMaterials = new List<Material>();
}
