using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

// The start program: plays the scene's part. It builds the main scene in code (the objects and field values a
// scene file would hold), runs frames and prints what the game does.
public static class Program
{
    const string WorldCentre = "RC_Earth 2";

    public static void Main(string[] args)
    {
        int seconds = args.Length > 0 ? int.Parse(args[0]) : 10;
        Host.Reset();
        Host.Echo = false;
        Host.SetScreen(1920, 1080);
        if (args.Length > 1) Host.PersistentDataPath = args[1];

        // The prefabs, as the editor left them: the world is built by its builder in edit mode.
        GameObject earth2 = Earth2Prefab();

        // The scene.
        ApplicationOptions options = AppSetup();
        DateTime start = TimeController.GetTime();
        RecyclingCentres(earth2);
        // Places other issues fill: Shu with its human input controller (FolkManager), the main camera's
        // ShuCameraPers and ActivateCameraType, ShuEventManager, the music and the UI.

        // The world spawner's part: Earth 2 handed out by its centre; its loading ticket does the rest.
        Say("Scene built: " + Scene() + ".");
        RecycleableItem world = RecyclingCentre.CreateNew(WorldCentre, Vector3.zero, Quaternion.identity, 0);
        WorldInstance earth = world.GetComponent<WorldInstance>();
        Say("Earth 2 handed out by " + WorldCentre + "; registered yet: " + (Universe.FindWorldByName("Earth 2") != null) + ".");

        Host.Frame();
        Say("Options applied: target " + Application.targetFrameRate + " fps, sleep timeout " + Screen.sleepTimeout
            + ", run in background " + Application.runInBackground + ", input " + ApplicationOptions.InputType + ".");
        Host.Frame();
        WorldInstance found = Universe.FindWorldByName("Earth 2");
        Say("Loading ticket served: Earth 2 registered " + (found == earth) + ", " + earth.NumCells + " cells, gravity "
            + earth.GetComponent<WorldGravitySource>().accelerationDueToGrav + ", nearest world to (0, 300, 0): "
            + Universe.FindNearestWorldInstance(new Vector3(0f, 300f, 0f)).worldName + ", garden loaded from file: "
            + earth.MyWorldStatus.WasLoaded + ".");
        Say("Garden: " + Garden(earth));

        Host.JoystickNames = new[] { "Controller (Xbox 360 For Windows)" };
        for (int s = 0; s < seconds; s++)
        {
            Host.RunSeconds(1f);
        }
        Say("After " + Time.time.ToString("F1") + " s: game time " + TimeController.GetTime().ToString("yyyy-MM-dd HH:mm")
            + ", input " + ApplicationOptions.InputType + ". Garden: " + Garden(earth));

        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Host.KeyUp(KeyCode.Escape);
        Host.Frame();
        Say("Escape released: quit requested " + Host.QuitRequested + "; status saved to "
            + Application.persistentDataPath + "/Earth 2.worldstatus: " + System.IO.File.Exists(Application.persistentDataPath + "/Earth 2.worldstatus") + ".");
        Host.Quit();
        foreach (string e in Host.Log) Console.WriteLine("LOG " + e);
    }

    static void Say(string line)
    {
        Console.WriteLine(line);
    }

    static string Scene()
    {
        return string.Join(", ", Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.parent == null ? t.name : null)).Replace(", , ", ", ");
    }

    static string Garden(WorldInstance world)
    {
        int plants = 0, seeds = 0, wet = 0;
        float scale = 0f, moisture = 0f;
        foreach (WorldCellStatus cell in world.MyWorldStatus.CellStatus)
        {
            if (cell.PlantType != Guid.Empty) { plants++; scale += cell.PlantScale; }
            if (cell.SeedType != Guid.Empty) seeds++;
            if (cell.IsUnderWater) wet++;
            moisture += cell.Moisture;
        }
        return plants + " plants (mean scale " + (plants > 0 ? scale / plants : 0f).ToString("F3") + "), " + seeds
            + " seeds waiting, " + wet + " cells under water, mean moisture " + (moisture / world.NumCells).ToString("F3") + ".";
    }

    // ApplicationOptions and the objects beside it in the scene.
    static ApplicationOptions AppSetup()
    {
        GameObject app = new GameObject("Application Options");
        app.SetActive(false);
        ApplicationOptions options = app.AddComponent<ApplicationOptions>();
        options.targetFPS = 60;
        options.platform = PlatformType.PCMac;
        options.gameMode = GameMode.Normal;
        options.plantGrowthMode = PlantGrowthMode.Normal;
        PerformanceOptions performance = app.AddComponent<PerformanceOptions>();
        performance.targetFPS = 60;
        app.AddComponent<QuitOnKey>().key = KeyCode.Escape;
        app.AddComponent<ImmersiveModeInitializer>();
        app.SetActive(true);

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        GameObject introCamera = new GameObject("Intro Camera");
        introCamera.AddComponent<Camera>();
        GameObject loader = new GameObject("The Great Loader");
        loader.AddComponent<TheGreatLoader>().introCameraRef = introCamera.camera;

        GameObject tutorials = new GameObject("Tutorials");
        tutorials.SetActive(false);
        PlayMakerFSM mobile = tutorials.AddComponent<PlayMakerFSM>();
        PlayMakerFSM pc = tutorials.AddComponent<PlayMakerFSM>();
        ActivateFSMBasedOnPlatform byPlatform = tutorials.AddComponent<ActivateFSMBasedOnPlatform>();
        byPlatform.fsmMobile = mobile;
        byPlatform.fsmPC = pc;
        tutorials.SetActive(true);
        return options;
    }

    static void RecyclingCentres(GameObject earth2)
    {
        Centre(WorldCentre, earth2);
        Centre("RC_Sprout", Host.NewPrefab("Sprout"));
        Centre("RC_StasisSeeds", Host.NewPrefab("Stasis Seed"));
        for (int i = 1; i <= 4; i++)
        {
            Centre("RC_SoilSound" + i, Host.NewPrefab("Soil Sound " + i));
            Centre("RC_SoilSoundNormal" + i, Host.NewPrefab("Soil Sound Normal " + i));
        }
    }

    static RecyclingCentre Centre(string rcName, GameObject prefab)
    {
        RecyclingCentre centre = new GameObject(rcName).AddComponent<RecyclingCentre>();
        centre.prefab = prefab.GetComponent<RecycleableItem>() ?? prefab.AddComponent<RecycleableItem>();
        return centre;
    }

    // The world prefab: terrain description and noise, defaults, sky and water, built in the editor by the
    // builder's check boxes.
    static GameObject Earth2Prefab()
    {
        GameObject world = Host.NewPrefab("Earth 2");
        world.AddComponent<RecycleableItem>();
        NoiseModuleComponent noise = world.AddComponent<NoiseModuleComponent>();
        noise.frequency = 0.02;
        noise.octaves = 4;
        WorldBaseTerrainDescription terrain = world.AddComponent<WorldBaseTerrainDescription>();
        terrain.noiseModuleComponent = noise;
        terrain.baseRadius = 220f;
        terrain.seed = 1963;
        terrain.waterLevel = 219.7f;
        terrain.gravity = 15f;
        terrain.topsoilDepth = 5f;
        terrain.terrainMaterial = Host.NewMaterial("Terrain");
        terrain.terrainMaterial.SetColor("_BaseTerrainColour", new Color(0.45f, 0.3f, 0.2f));
        terrain.terrainFillMaterial = Host.NewMaterial("Terrain Fill");

        WorldDefaults defaults = world.AddComponent<WorldDefaults>();
        List<string> names = new List<string>();
        for (int i = 1; i <= 30; i++) names.Add("Land Plant " + i.ToString("00"));
        defaults.preplantedPlantNames = names.ToArray();
        defaults.stasisSeedPlantNames = names.ToArray();

        WorldInstance wi = world.AddComponent<WorldInstance>();
        wi.worldName = "Earth 2";
        wi.terrainDescription = terrain;
        wi.myDefaults = defaults;
        wi.defaultGardenIfNotLoaded = true;

        GameObject sky = new GameObject("Sky");
        sky.transform.parent = world.transform;
        wi.skyMaker = sky.AddComponent<WorldSkyInstantiator>();
        wi.skyMaker.material = Host.NewMaterial("Sky");
        wi.waterFGFill = Water(world, "Water FG Fill", terrain.waterLevel - 20f, 20f, -1f);
        wi.waterFGTop = Water(world, "Water FG Top", terrain.waterLevel - 1f, 1f, -1.1f);
        wi.waterBGFill = Water(world, "Water BG Fill", terrain.waterLevel - 20f, 20f, 100f);
        wi.waterBGTop = Water(world, "Water BG Top", terrain.waterLevel - 1f, 1f, 100.1f);

        WorldInstanceInEditorBuilderThingy builder = world.AddComponent<WorldInstanceInEditorBuilderThingy>();
        builder.RebuildCells = builder.RebuildSky = builder.RebuildWater = true;
        builder.Rebuild2DCollision = builder.Rebuild3DCollision = true;
        Host.EditorUpdate(world);
        return world;
    }

    static MeshInstantiator Water(GameObject world, string name, float radius, float thickness, float z)
    {
        GameObject water = new GameObject(name);
        water.transform.parent = world.transform;
        water.transform.localPosition = new Vector3(0f, 0f, z);
        RingsMB rings = water.AddComponent<RingsMB>();
        rings.segments = rings.includedSegments = 240;
        rings.radius = radius;
        rings.ringRadius = thickness;
        rings.rings = 1;
        MeshInstantiator instantiator = water.AddComponent<MeshInstantiator>();
        instantiator.meshProducer = rings;
        instantiator.material = Host.NewMaterial(name);
        return instantiator;
    }
}
