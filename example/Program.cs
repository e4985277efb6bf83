using System;
using System.IO;
using UnityEngine;

// The start program: plays the scene's part. It builds the main scene in code (the objects and field values a
// scene file would hold), runs frames and prints what the game does.
// Arguments: seconds to run (default 12), and a folder for the player's saves (default a fresh one), so a second
// run with the same folder loads the garden the first one saved.
public static class Program
{
    const string WorldCentre = "RC_Earth 2";

    public static void Main(string[] args)
    {
        int seconds = args.Length > 0 ? int.Parse(args[0]) : 12;
        Host.Reset();
        Host.Echo = false;
        Host.SetScreen(1920, 1080);
        if (args.Length > 1) Host.PersistentDataPath = Directory.CreateDirectory(args[1]).FullName;

        // Assets: the world prefab, as its builder left it in the editor, and the pooled prefabs.
        GameObject earth2 = Earth2Prefab();
        Say("Editor built Earth 2: " + Built(earth2.GetComponent<WorldInstance>()) + ".");

        // The scene.
        AppSetup();
        DateTime start = TimeController.GetTime();
        RecyclingCentres(earth2);
        GameObject waterButton = DebugButtons();
        // Places the other issues fill, which the lead joins here:
        // - Shu with its FolkControllerHumanInput, found by FolkManager (the cells around it then animate);
        // - the main camera's ShuCameraPers and ActivateCameraType ("Main Camera" below);
        // - ShuEventManager; the music (MusicController); the UI under "UI Root".

        // The spawner's part: Earth 2 handed out by its centre; its loading ticket does the rest.
        RecycleableItem item = RecyclingCentre.CreateNew(WorldCentre, Vector3.zero, Quaternion.identity, 0);
        WorldInstance earth = item.GetComponent<WorldInstance>();
        Say("Earth 2 handed out by " + WorldCentre + ", its ticket waiting; registered: " + (Universe.FindWorldByName("Earth 2") != null) + ".");

        Host.Frame();
        Say("Options applied: target " + Application.targetFrameRate + " fps, sleep timeout " + Screen.sleepTimeout
            + ", run in background " + Application.runInBackground + ", rhythm " + Universe.Rhythm + "; log: "
            + string.Join("; ", Host.Log.FindAll(l => l.StartsWith("Input type"))) + ".");
        Say("Loading ticket served: Earth 2 registered " + (Universe.FindWorldByName("Earth 2") == earth) + " with "
            + earth.NumCells + " cells, gravity " + earth.GetComponent<WorldGravitySource>().accelerationDueToGrav
            + "; nearest world to (0, 300, 0): " + Universe.FindNearestWorldInstance(new Vector3(0f, 300f, 0f)).worldName
            + "; garden loaded from file: " + earth.MyWorldStatus.WasLoaded + ".");
        Vector3 top = earth.SampleSurfacePointWorld(Vector3.up);
        Say("Surface: top at height " + top.y.ToString("F2") + " in cell " + earth.IdentifyCellByPosition(top)
            + ", water level " + earth.MyWorldStatus.WaterLevel + ".");
        Say("Game clock " + start.ToString("HH:mm") + " -> set by the world status to " + TimeController.GetTime().ToString("yyyy-MM-dd HH:mm") + ".");
        Say("Garden at start: " + Garden(earth));

        Host.RunSeconds(seconds / 2f);
        Say("After " + Time.time.ToString("F1") + " s (" + TimeController.GetTime().ToString("HH:mm") + "): " + Garden(earth));
        Host.JoystickNames = new[] { "Controller (Xbox 360 For Windows)" };
        NGUIHost.Click(waterButton);
        Say("Debug button \"Water World\" clicked: " + Garden(earth));
        Host.RunSeconds(seconds / 2f);
        Say("After " + Time.time.ToString("F1") + " s (" + TimeController.GetTime().ToString("HH:mm") + "), input "
            + ApplicationOptions.InputType + ", system cursor shown " + Screen.showCursor + ": " + Garden(earth));

        string statusFile = Application.persistentDataPath + "/Earth 2.worldstatus";
        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Host.KeyUp(KeyCode.Escape);
        Host.Frame();
        Say("Escape released: quit " + Host.QuitRequested + "; garden saved to " + statusFile + ": " + File.Exists(statusFile)
            + "; read back: " + Garden(new WorldStatus(earth.NumCells, "Earth 2")));
        foreach (string e in Host.Errors) Say("Error: " + e);
        Host.Quit();
    }

    static void Say(string line)
    {
        Console.WriteLine(line);
    }

    static string Built(WorldInstance wi)
    {
        int rendVerts = 0;
        foreach (WorldCell cell in wi.WorldCells) rendVerts += cell.rendererObj.GetComponent<MeshFilter>().sharedMesh.vertices.Length;
        return wi.NumCells + " cells (" + rendVerts + " soil vertices, fill mesh of "
            + wi.fillRendererObj.GetComponent<MeshFilter>().sharedMesh.vertices.Length + "), "
            + wi.world2DCollisionMaker.GetComponentsInChildren<BoxCollider2D>().Length + " 2D and "
            + wi.world3DCollisionMaker.GetComponentsInChildren<BoxCollider>().Length + " 3D colliders, sky ring of "
            + wi.skyMaker.InstanceGameObject.GetComponent<MeshFilter>().sharedMesh.vertices.Length + " vertices, water "
            + (wi.waterFGTop.IsInstantiated ? "built" : "missing");
    }

    static string Garden(WorldInstance world)
    {
        int shown = 0;
        foreach (WorldCell cell in world.WorldCells) if (cell.MyPlant != null) shown++;
        return Garden(world.MyWorldStatus) + " Plants standing in the cells: " + shown + ".";
    }

    static string Garden(WorldStatus status)
    {
        int plants = 0, seeds = 0, stasis = 0;
        float scale = 0f, health = 0f, moisture = 0f;
        foreach (WorldCellStatus cell in status.CellStatus)
        {
            if (cell.PlantType != Guid.Empty) { plants++; scale += cell.PlantScale; health += cell.PlantHealth; }
            if (cell.SeedType != Guid.Empty) seeds++;
            if (cell.SeedType != Guid.Empty && cell.SeedIsInStasis) stasis++;
            moisture += cell.Moisture;
        }
        return plants + " plants (mean scale " + (scale / Math.Max(1, plants)).ToString("F3") + ", health "
            + (health / Math.Max(1, plants)).ToString("F3") + "), " + seeds + " seeds (" + stasis + " in stasis), mean moisture "
            + (moisture / status.NumCells).ToString("F3") + ".";
    }

    // ApplicationOptions and the objects beside it.
    static void AppSetup()
    {
        GameObject app = new GameObject("Application Options");
        app.SetActive(false);
        ApplicationOptions options = app.AddComponent<ApplicationOptions>();
        options.targetFPS = 60;
        options.platform = PlatformType.PCMac;
        options.gameMode = GameMode.Normal;
        options.plantGrowthMode = PlantGrowthMode.Normal;
        app.AddComponent<PerformanceOptions>().targetFPS = 60;
        app.AddComponent<QuitOnKey>().key = KeyCode.Escape;
        app.AddComponent<ImmersiveModeInitializer>();
        app.SetActive(true);

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        GameObject introCamera = new GameObject("Intro Camera");
        introCamera.AddComponent<Camera>();
        new GameObject("The Great Loader").AddComponent<TheGreatLoader>().introCameraRef = introCamera.camera;

        GameObject tutorials = new GameObject("Tutorials");
        tutorials.SetActive(false);
        ActivateFSMBasedOnPlatform byPlatform = tutorials.AddComponent<ActivateFSMBasedOnPlatform>();
        byPlatform.fsmMobile = tutorials.AddComponent<PlayMakerFSM>();
        byPlatform.fsmPC = tutorials.AddComponent<PlayMakerFSM>();
        tutorials.SetActive(true);
    }

    // The UI root that the UI issue fills: its camera, the PC cursor and the debug menu's garden buttons.
    static GameObject DebugButtons()
    {
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        GameObject uiCamera = Child(root, "UI Camera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        GameObject cursor = Child(root, "Cursor");
        ManageCursor manageCursor = cursor.AddComponent<ManageCursor>();
        manageCursor.cursorSprite = cursor.AddComponent<UISprite>();
        manageCursor.root = root.GetComponent<UIRoot>();
        Child(root, "Make Garden Huge").AddComponent<DebugMakeGardenHuge>();
        Child(root, "Reset Garden").AddComponent<NGUIButtonResetGarden>();
        GameObject water = Child(root, "Water World");
        water.AddComponent<DebugWaterWorld>();
        return water;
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

        // The plant prefabs the species name: a meshed root with its branch instantiator, a maple leaf, a simple flower.
        GameObject root = Host.NewPrefab("Plant Root Meshed");
        PlantRootMeshed meshed = root.AddComponent<PlantRootMeshed>();
        meshed.plantBranchInstantiator = Child(root, "Branches").AddComponent<PlantBranchInstantiator>();
        meshed.plantBranchInstantiator.materials = new[] { Host.NewMaterial("Plant Trunk") };
        Centre("RC_PlantBudRootsMeshed", root);
        GameObject leaf = Host.NewPrefab("Plant Leaf Maple");
        PlantBudLeaf budLeaf = leaf.AddComponent<PlantBudLeaf>();
        budLeaf.leafSprites = new[] { Child(leaf, "Leaf").AddComponent<SpriteRelativeScaler>() };
        Centre("RC_PlantLeaf_01_Maple", leaf);
        GameObject flower = Host.NewPrefab("Plant Flower Simple");
        PlantBudFlower budFlower = flower.AddComponent<PlantBudFlower>();
        budFlower.bloomObj = Child(flower, "Bloom");
        budFlower.budObj = Child(flower, "Bud");
        budFlower.flowerColourASprites = new[] { budFlower.bloomObj.AddComponent<SpriteRelativeScaler>() };
        budFlower.flowerColourBSprites = new[] { budFlower.budObj.AddComponent<SpriteRelativeScaler>() };
        budFlower.stemColourSprites = new SpriteRelativeScaler[0];
        budFlower.flowerGlowSprite = new[] { Child(budFlower.bloomObj, "Glow").AddComponent<SpriteRelativeScaler>() };
        budFlower.mySphereCollider = flower.AddComponent<SphereCollider>();
        Centre("RC_PlantBudFlower_01_Simple", flower);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static void Centre(string rcName, GameObject prefab)
    {
        RecyclingCentre centre = new GameObject(rcName).AddComponent<RecyclingCentre>();
        centre.prefab = prefab.GetComponent<RecycleableItem>() ?? prefab.AddComponent<RecycleableItem>();
    }

    // The world prefab: terrain description and noise, the default garden, sky and water, built in the editor by
    // the builder's check boxes.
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

        // The lists as the component's Reset fills them: Land Plant 01 to 90.
        WorldDefaults defaults = world.AddComponent<WorldDefaults>();
        defaults.preplantedPlantNames = new string[90];
        for (int i = 0; i < 90; i++) defaults.preplantedPlantNames[i] = "Land Plant " + (i + 1).ToString("00");
        defaults.stasisSeedPlantNames = defaults.preplantedPlantNames;

        WorldInstance wi = world.AddComponent<WorldInstance>();
        wi.worldName = "Earth 2";
        wi.terrainDescription = terrain;
        wi.myDefaults = defaults;
        wi.defaultGardenIfNotLoaded = true;

        wi.skyMaker = Child(world, "Sky").AddComponent<WorldSkyInstantiator>();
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
        GameObject water = Child(world, name);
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
