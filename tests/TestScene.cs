using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds the pieces a scene file would hold, for the tests.
public static class TestScene
{
    // A recycling centre named rcName whose prefab is the given asset (made with Host.NewPrefab); the prefab gets
    // its RecycleableItem if it has none.
    public static RecyclingCentre Centre(string rcName, GameObject prefab)
    {
        RecyclingCentre centre = new GameObject(rcName).AddComponent<RecyclingCentre>();
        centre.prefab = prefab.GetComponent<RecycleableItem>() ?? prefab.AddComponent<RecycleableItem>();
        return centre;
    }

    // The universe keeps its worlds in statics, and a world destroyed without deregistering keeps its name there
    // (FindNearestWorldInstance prunes only the list): both are emptied here by reflection.
    public static void ClearUniverse()
    {
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(Universe).GetField("allWorldInstances", flags).SetValue(null, new List<WorldInstance>());
        typeof(Universe).GetField("worldInstancesByName", flags).SetValue(null, new Dictionary<string, WorldInstance>());
    }

    // A world as the scene holds it: terrain description and noise, cells built in the editor (BuildCellStuff);
    // it loads through its own ticket once it starts.
    public static WorldInstance World(string name, Vector3 centre, float radius, float waterLevel, float noiseScale = 1f, GrassRoots grass = null)
    {
        GameObject world = new GameObject(name);
        world.SetActive(false);
        world.transform.position = centre;
        NoiseModuleComponent noise = world.AddComponent<NoiseModuleComponent>();
        noise.frequency = 0.2;
        WorldBaseTerrainDescription terrain = world.AddComponent<WorldBaseTerrainDescription>();
        terrain.noiseModuleComponent = noise;
        terrain.baseRadius = radius;
        terrain.noiseScale = noiseScale;
        terrain.waterLevel = waterLevel;
        terrain.terrainMaterial = Host.NewMaterial("Terrain");
        terrain.terrainFillMaterial = Host.NewMaterial("Terrain Fill");
        WorldInstance wi = world.AddComponent<WorldInstance>();
        wi.worldName = name;
        wi.terrainDescription = terrain;
        wi.grassRootsPrefab = grass;
        wi.BuildCellStuff();
        if (grass != null) wi.BuildDetails();
        world.SetActive(true);
        return wi;
    }

    // A new game object left inactive, so its components' Awake and OnEnable see the values set before it is
    // switched on, as with a loaded scene.
    public static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // A key pressed for a frame and released the next.
    public static void Press(KeyCode key)
    {
        Host.KeyDown(key);
        Host.Frame();
        Host.KeyUp(key);
        Host.Frame();
    }
}
