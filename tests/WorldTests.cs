/*
 * Drives the ring-shaped worlds through their public entry points: registration in the Universe,
 * cell building in edit mode, surface and height sampling, garden growth over game time, and the
 * world status file on disk. The helpers build a world prefab as the editor would, hand it out
 * through a recycling centre after one frame, and save throwaway species so the plant database
 * reloads them. Every test begins with ResetScene, because the universe, folk lists, options and
 * time rate live in statics shared between tests. Most tests end by requiring that the host logged
 * no errors.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The world: its runtime, geometry build, surface sampling, garden and save.
public class WorldTests
{
    // A fresh scene with no world registered; the folk lists and the options the game keeps in statics are cleared.
    internal static void ResetScene()
    {
        TestScene.ClearUniverse();
        Host.Reset();
        Folk.MasterDriver.Clear();
        Folk.MasterFolkList.Clear();
        ApplicationOptions.WorldAlwaysHealthy = ApplicationOptions.ShowCellDebug = false;
        TimeController.SetTimeRate(288f);
    }

    // A world prefab as the editor leaves it: terrain description and noise, a sky and a water ring, cells built by
    // the builder's check box in edit mode.
    internal static GameObject WorldPrefab(string name, float radius, float waterLevel)
    {
        GameObject world = Host.NewPrefab(name);
        world.AddComponent<RecycleableItem>();
        // Frequency is the only noise setting touched; the surface test reads the same module back
        // through GetModule with the terrain's seed to predict heights.
        NoiseModuleComponent noise = world.AddComponent<NoiseModuleComponent>();
        noise.frequency = 0.2;
        WorldBaseTerrainDescription terrain = world.AddComponent<WorldBaseTerrainDescription>();
        terrain.noiseModuleComponent = noise;
        terrain.baseRadius = radius;
        terrain.waterLevel = waterLevel;
        terrain.terrainMaterial = Host.NewMaterial("Terrain");
        terrain.terrainFillMaterial = Host.NewMaterial("Terrain Fill");
        WorldInstance wi = world.AddComponent<WorldInstance>();
        wi.worldName = name;
        wi.terrainDescription = terrain;
        GameObject sky = new GameObject("Sky");
        sky.transform.parent = world.transform;
        wi.skyMaker = sky.AddComponent<WorldSkyInstantiator>();
        GameObject water = new GameObject("Water");
        water.transform.parent = world.transform;
        RingsMB ring = water.AddComponent<RingsMB>();
        // The water ring sits one unit below the water level, so the usual 9.9 gives a ring of
        // radius 8.9.
        ring.radius = waterLevel - 1f;
        // One MeshInstantiator fills all four water slots, so only waterFGFill needs its producer;
        // the builder test checks that it ends up instantiated.
        wi.waterFGFill = wi.waterFGTop = wi.waterBGFill = wi.waterBGTop = water.AddComponent<MeshInstantiator>();
        wi.waterFGFill.meshProducer = ring;
        // Raising the flag before the edit-mode update makes the builder run at once, so the
        // prefab already has its cells when StartWorld clones it; on radius 10 the tests count 11
        // of them.
        world.AddComponent<WorldInstanceInEditorBuilderThingy>().RebuildCells = true;
        Host.EditorUpdate(world);
        return world;
    }

    // The world handed out by its recycling centre and loaded through its ticket.
    internal static WorldInstance StartWorld(GameObject prefab)
    {
        // The centre's name must match the one CreateNew is given, so both are derived from the
        // prefab name.
        TestScene.Centre("RC_" + prefab.name, prefab);
        WorldInstance wi = RecyclingCentre.CreateNew("RC_" + prefab.name, Vector3.zero, Quaternion.identity, 0).GetComponent<WorldInstance>();
        // One frame runs before the world is returned; callers read its registration, cells and
        // status straight afterwards.
        Host.Frame();
        return wi;
    }

    // Species without leaves or flowers, whose roots come from "RC_Roots", saved at run time by the game's own
    // PlantProperties into the player's folder; the database then loads afresh (it loads once a session and has no
    // way to forget: its flag is cleared by reflection).
    internal static PlantProperties[] Species(int count)
    {
        PlantProperties[] species = new PlantProperties[count];
        for (int i = 0; i < count; i++)
        {
            species[i] = PlantProperties.NewPlant();
            species[i].plantName = "Test Plant " + i;
            species[i].recyclingCentreRoots = "RC_Roots";
            species[i].leafiness = 0;
            species[i].maxFlowers = 0;
            species[i].SaveAsCustomPlant();
        }
        typeof(PlantDatabase).GetField("isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        return species;
    }

    /// <summary>
    /// With cell debug on and one saved species, a world started from its centre must register by
    /// name and by nearest position, bring a gravity source, give each cell the status of the same
    /// index, and place a forced plant, a stasis seed and life radiation on the right cells.
    /// </summary>
    [Fact]
    public void WorldFromItsCentreRegistersGivesItsCellsTheirStatusAndSpawnsTheirPlants()
    {
        ResetScene();
        PlantProperties[] species = Species(1);
        // Plants are cloned from RC_Roots, so its prefab needs a PlantRoot; the stasis seed centre
        // lets TryToPlaceSeed put a seed object under cell 7.
        TestScene.Centre("RC_Roots", Host.NewPrefab("Roots")).prefab.gameObject.AddComponent<PlantRoot>();
        TestScene.Centre("RC_StasisSeeds", Host.NewPrefab("Stasis Seed"));
        // The main camera and the debug flag are set before StartWorld so they are in place while
        // the world and its cells come up.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        ApplicationOptions.ShowCellDebug = true;
        WorldInstance earth = StartWorld(WorldPrefab("Earth 2", 10f, 9.9f));

        Assert.Same(earth, Universe.FindWorldByName("Earth 2"));
        Assert.Same(earth, Universe.FindNearestWorldInstance(new Vector3(0f, 50f, 0f)));
        Assert.Equal(15f, earth.GetComponent<WorldGravitySource>().accelerationDueToGrav);
        Assert.Same(earth.GetComponent<WorldGravitySource>(), CustoGravSource.FindNearestGravSource(Vector3.up * 20f));
        Assert.Equal(11, earth.NumCells);
        foreach (WorldCell cell in earth.WorldCells)
        {
            Assert.Same(earth.MyWorldStatus.CellStatus[cell.CellIndex], cell.MyCellStatus);
            Assert.Equal(cell.IsWatery, cell.MyCellStatus.IsUnderWater);
            // FromWaterLevel is the cell height minus the 9.9 water level, so a cell at height
            // 10.3 reads 0.4; the 4 is the decimal precision of the comparison.
            Assert.Equal(cell.CellHeight - 9.9f, cell.MyCellStatus.FromWaterLevel, 4);
            Assert.Equal(cell.CellIndex, cell.GetComponent<WorldCellDebugGUI>().CellIndex);
            Assert.Same(earth, cell.GetComponent<WorldCellDebugGUI>().MyWorldInstance);
        }

        // Cell 3 gets a plant outright at scale 0.5, which its PlantRoot must carry as
        // TargetPlantScale; cell 7 takes a seed with both flags on, which must leave a single
        // recyclable object under the cell.
        earth.MyWorldStatus.CellStatus[3].ForcePlant(species[0].guid, 0.5f);
        earth.MyWorldStatus.CellStatus[7].TryToPlaceSeed(species[0].guid, true, true);
        // Radiation aimed at cell 5's root must fill cell 5 with moisture, partly wet its
        // neighbour 6 and leave cell 0 dry.
        earth.ReceiveLifeRadiation(5, earth.WorldCells[5].RootPosition, 1f, 7f);
        GameObject driver = new GameObject("Driver");
        // The driver stays inactive while its components are added and IsDriver is set, so
        // FloatingFolk's Awake and OnEnable, which Unity holds back on an inactive object, see a
        // ready driver placed 1.2 times cell 5's root position out from the centre.
        driver.SetActive(false);
        driver.AddComponent<Rigidbody>();
        driver.AddComponent<FloatingFolk>().IsDriver = true;
        driver.transform.position = earth.WorldCells[5].RootPosition * 1.2f;
        driver.SetActive(true);
        // The frame count is tied to the cell count, 11 here, before the plant, the seed and the
        // moisture are read.
        Host.Frames(earth.NumCells);

        PlantRoot plant = earth.WorldCells[3].MyPlant;
        Assert.NotNull(plant);
        Assert.Same(earth.WorldCells[3], plant.OwningCell);
        Assert.Equal(earth.MyWorldStatus.CellStatus[3].PlantScale, plant.TargetPlantScale);
        Assert.Single(earth.WorldCells[7].GetComponentsInChildren<RecycleableItem>());
        Assert.InRange(earth.WorldCells[5].MyCellStatus.Moisture, 0.99f, 1f);
        Assert.InRange(earth.WorldCells[6].MyCellStatus.Moisture, 0.01f, 0.99f);
        Assert.Equal(0f, earth.WorldCells[0].MyCellStatus.Moisture);
        Assert.InRange(earth.WorldCells[5].AnimatedNutrition, 0.1f, 0.3f);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Rebuilds every part of an 11-cell prefab in edit mode, checks each mesh's size against its
    /// cell's arc, then starts the world and hits its terrain with a raycast.
    /// </summary>
    [Fact]
    public void EditorBuilderBuildsCellMeshesCollidersSkyAndWater()
    {
        ResetScene();
        GameObject prefab = WorldPrefab("Earth 2", 10f, 9.9f);
        WorldInstance wi = prefab.GetComponent<WorldInstance>();
        WorldInstanceInEditorBuilderThingy builder = prefab.GetComponent<WorldInstanceInEditorBuilderThingy>();
        // WorldPrefab already built the cells once, so this second rebuild must replace them,
        // leaving a single Cell Root.
        builder.RebuildCells = builder.RebuildSky = builder.RebuildWater = builder.Rebuild2DCollision = builder.Rebuild3DCollision = true;
        Host.EditorUpdate(prefab);

        // Sky, cell and 3D collision flags must clear after their rebuild; the water and 2D
        // collision flags aren't checked.
        Assert.False(builder.RebuildCells || builder.RebuildSky || builder.Rebuild3DCollision);
        Assert.Equal(1, Array.FindAll(prefab.GetComponentsInChildren<Transform>(), t => t.name == "Cell Root").Length);
        Assert.Equal(11, wi.NumCells);
        int fillVertices = 0;
        foreach (WorldCell cell in wi.WorldCells)
        {
            // A cell spanning 32.7 degrees on radius 10 has an arc of about 5.71, giving 22 render
            // samples at 0.25 spacing and 7 collision samples at 0.75: 45 render vertices, 126
            // triangle indices and 14 collision vertices.
            float arc = 10f * 2 * Mathf.PI * (Mathf.DeltaAngle(cell.GetStartAngle(), cell.GetEndAngle()) / 360f);
            int rendSamples = (int)(arc / 0.25f), colSamples = (int)(arc / 0.75f);
            Mesh rend = cell.rendererObj.GetComponent<MeshFilter>().sharedMesh, col = cell.collisionObj.GetComponent<MeshFilter>().sharedMesh;
            // Two vertices per sample plus one, and two triangles for each span between
            // neighbouring samples.
            Assert.Equal(2 * rendSamples + 1, rend.vertices.Length);
            Assert.Equal(6 * (rendSamples - 1), rend.triangles.Length);
            Assert.Equal(2 * colSamples, col.vertices.Length);
            Assert.NotNull(cell.collisionObj.GetComponent<MeshCollider>());
            Assert.Equal(LayerMask.NameToLayer("Terrain"), cell.collisionObj.layer);
            // The shared fill mesh carries one vertex per render sample plus one for every cell,
            // so its total is the sum over all cells.
            fillVertices += rendSamples + 1;
        }
        Assert.Equal(fillVertices, wi.fillRendererObj.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        // The sky's vertex count is tied to the 11 cells: 11 × 2 × 19 = 418.
        Assert.Equal(11 * 2 * 19, wi.skyMaker.InstanceGameObject.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        Assert.True(wi.waterFGFill.IsInstantiated);
        BoxCollider2D[] slabs = wi.world2DCollisionMaker.GetComponentsInChildren<BoxCollider2D>();
        float ring = 0f;
        // The 2D slabs' widths together must roughly span the ring: 2π × 10 ≈ 62.8 lies between
        // the bounds 56.5 and 69.1 set by radii 9 and 11, and no slab may be a sliver of 0.03 or
        // less.
        foreach (BoxCollider2D slab in slabs) ring += slab.size.x;
        Assert.All(slabs, slab => Assert.True(slab.size.x > 0.03f));
        Assert.All(wi.world3DCollisionMaker.GetComponentsInChildren<BoxCollider>(), box => Assert.True(box.size.x > 0.03f));
        Assert.InRange(ring, 2 * Mathf.PI * 9f, 2 * Mathf.PI * 11f);
        int boxes = wi.world3DCollisionMaker.GetComponentsInChildren<BoxCollider>().Length;
        // The builder logs its 3D collider count, which must match the boxes actually present.
        Assert.Contains("Created " + boxes + " colliders.", Host.Log);

        WorldInstance live = StartWorld(prefab);
        Assert.Same(live, Universe.FindWorldByName("Earth 2"));
        RaycastHit hit;
        // A ray cast down from 30 units above the centre, masked to the Terrain layer, must hit a
        // cell collider within 0.1 of the surface point sampled straight up.
        Assert.True(Physics.Raycast(new Ray(new Vector3(0f, 30f, 0f), Vector3.down), out hit, 40f, 1 << LayerMask.NameToLayer("Terrain")));
        Assert.InRange((hit.point - live.SampleSurfacePointWorld(Vector3.up)).magnitude, 0f, 0.1f);
        Assert.Empty(Host.Errors);
    }

    // The older cell geometry (nothing in the game adds it any more): its coroutines trace the cell and build a fan
    // mesh and a collision strip; moisture then reaches the fan's second UVs.
    [Fact]
    public void CellGeometryCoroutinesBuildAFanAndACollisionStrip()
    {
        ResetScene();
        WorldInstance earth = StartWorld(WorldPrefab("Earth 2", 10f, 9.9f));
        WorldCell cell = earth.WorldCells[2];
        GameObject rendObj = new GameObject("Rend"), colObj = new GameObject("Col");
        WorldCellGeom geom = cell.gameObject.AddComponent<WorldCellGeom>();
        geom.MyWorldCell = cell;
        geom.StartAngle = cell.GetStartAngle();
        geom.EndAngle = cell.GetEndAngle();
        geom.StartCoroutine(geom.PrepGeomData());
        // Two frames pass between the coroutines so the traced data is ready for MakeMeshes; the
        // meshes are read as soon as MakeMeshes is started, since StartCoroutine runs it up to its
        // first yield.
        Host.Frames(2);
        geom.StartCoroutine(geom.MakeMeshes(rendObj, colObj));

        float arc = 10f * 2 * Mathf.PI * (Mathf.DeltaAngle(geom.StartAngle, geom.EndAngle) / 360f);
        int rendSteps = (int)(arc / 0.25f), colSteps = (int)(arc / 0.75f);
        Mesh fan = rendObj.GetComponent<MeshFilter>().sharedMesh, strip = colObj.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(2 * rendSteps + 1, fan.vertices.Length);
        // Unlike the builder's render mesh, the fan has three triangles per span, nine indices,
        // while the collision strip keeps two.
        Assert.Equal(9 * (rendSteps - 1), fan.triangles.Length);
        Assert.Equal(2 * colSteps, strip.vertices.Length);
        Assert.Equal(6 * (colSteps - 1), strip.triangles.Length);
        // With cell 2 fully wet and refreshed, the fan's second UVs carry the moisture: the vertex
        // at index 1 reads 0.5 and the one at rendSteps reads close to 1.
        earth.MyWorldStatus.CellStatus[2].Moisture = 1f;
        cell.RefreshCellInstance_Occasional_Unanimated();
        geom.UpdateMoisture(earth.MyWorldStatus, 2);
        Assert.Equal(0.5f, fan.uv2[1].y, 4);
        Assert.InRange(fan.uv2[rendSteps].y, 0.95f, 1f);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Checks heights against the noise module directly, TracePlanet's angles and normals, cell
    /// lookup by direction, then a separate PlanetInstance with objects that keep above it or turn
    /// their up axis toward it.
    /// </summary>
    [Fact]
    public void SurfaceFollowsTheNoiseAndObjectsKeepToTheNearestPlanet()
    {
        ResetScene();
        WorldInstance earth = StartWorld(WorldPrefab("Earth 2", 10f, 9.9f));
        LibNoise.Unity.ModuleBase noise = earth.terrainDescription.noiseModuleComponent.GetModule(earth.terrainDescription.seed);
        Vector3 dir = new Vector3(-3f, 4f, 0f).normalized;
        // The height ignores how far out the query lies: sampling 50 units along dir equals base
        // radius 10 plus the noise at dir × 10.
        Assert.Equal(10f + (float)noise.GetValue(dir * 10f), earth.SampleHeightWorld(dir * 50f), 4);
        Vector3[] verts, norms;
        // Four points from 10 degrees in 90-degree steps about the z axis, that is 10, 100, 190
        // and 280; each normal must lie in the z = 0 plane and within 60 degrees of the outward
        // direction.
        earth.TracePlanet(10f, 4, 90f, out verts, out norms);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(earth.SampleSurfacePointLocal(Quaternion.AngleAxis(10f + 90f * i, Vector3.forward) * Vector3.up), verts[i]);
            Assert.Equal(0f, norms[i].z);
            Assert.InRange(Vector3.Dot(norms[i], verts[i].normalized), 0.5f, 1.001f);
        }
        // A single point with a zero step must still give an outward-facing normal.
        earth.TracePlanet(180f, 1, 0f, out verts, out norms);
        Assert.InRange(Vector3.Dot(norms[0], verts[0].normalized), 0.5f, 1.001f);
        // Doubling a cell's position keeps its direction, and the lookup must still name that
        // cell.
        Assert.Equal(2, earth.IdentifyCellByPosition(earth.WorldCells[2].MyTransform.position * 2f));
        Assert.Equal(8, earth.IdentifyCellByPosition(earth.WorldCells[8].MyTransform.position * 2f));
        // The approximation is the distance from the centre less the base radius: 40 - 10 = 30.
        Assert.Equal(30f, earth.GetApproximateDistanceToPlanetSurface(Vector3.up * 40f));

        GameObject planet = new GameObject("Planet");
        // The planet is built inactive so its NMCBasedPlanet fields, rebuildNow included, are set
        // before Unity runs Awake and OnEnable on activation.
        planet.SetActive(false);
        planet.transform.position = new Vector3(100f, 0f, 0f);
        PlanetInstance pi = planet.AddComponent<PlanetInstance>();
        NMCBasedPlanet type = planet.AddComponent<NMCBasedPlanet>();
        type.noiseModuleComponent = planet.AddComponent<NoiseModuleComponent>();
        type.baseRadius = 10f;
        type.noiseScale = 2f;
        type.rebuildNow = true;
        planet.SetActive(true);
        GameObject above = new GameObject("Above"), below = new GameObject("Below"), marker = new GameObject("Marker");
        above.transform.position = new Vector3(100f, 20f, 0f);
        // At height 3 this object starts inside a planet of radius 10 with noise scale 2, and
        // StayAbovePlanet must lift it onto the surface; the one at height 20 is outside and must
        // not move.
        below.transform.position = new Vector3(100f, 3f, 0f);
        above.AddComponent<StayAbovePlanet>();
        below.AddComponent<StayAbovePlanet>();
        TestWorldPointSample sample = marker.AddComponent<TestWorldPointSample>();
        sample.mainObj = above.transform;
        sample.sphere = pi;
        GameObject side = new GameObject("Side"), leaner = new GameObject("Leaner");
        side.transform.position = new Vector3(110f, 0f, 0f);
        side.AddComponent<OrientToNearestPlanet>();
        leaner.transform.position = new Vector3(120f, 0f, 0f);
        leaner.AddComponent<SimpleGroundPointOrienter>().targetGroundPoint = planet.transform;
        // Forty frames let the orienters turn; the leaner is later checked with a looser bound
        // than the side object.
        Host.Frames(40);

        Vector3 ground = pi.SampleSurfacePointWorld(below.transform.position);
        Assert.InRange((below.transform.position - ground).magnitude, 0f, 1e-3f);
        // The surface under the lifted object must lie 8 to 12 from the planet's centre.
        Assert.InRange((ground - planet.transform.position).magnitude, 8f, 12f);
        // Normals sampled at two nearly equal directions must agree closely, with a dot product of
        // 0.8 or more.
        Assert.InRange(Vector3.Dot(pi.SampleNormalForLocalPoint(Vector3.down, 0.3f), pi.SampleNormalForLocalPoint(new Vector3(0.01f, -1f, 0f), 0.3f)), 0.8f, 1.001f);
        Assert.Equal(new Vector3(100f, 20f, 0f), above.transform.position);
        // TestWorldPointSample moves its own object onto the surface point under mainObj.
        Assert.Equal(pi.SampleSurfacePointWorld(above.transform.position), marker.transform.position);
        Assert.InRange(Vector3.Dot(side.transform.up, Vector3.right), 0.9999f, 1.0001f);
        Assert.InRange(Vector3.Dot(leaner.transform.up, Vector3.right), 0.999f, 1.0001f);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Grows a forced plant and two seeds over three hours of game time, then pauses to save the
    /// status file and reads it into a fresh WorldStatus for comparison.
    /// </summary>
    [Fact]
    public void GardenGrowsWithGameTimeAndIsSavedToItsStatusFileAndReadBack()
    {
        ResetScene();
        PlantProperties[] species = Species(2);
        TestScene.Centre("RC_Roots", Host.NewPrefab("Roots")).prefab.gameObject.AddComponent<PlantRoot>();
        TestScene.Centre("RC_Sprout", Host.NewPrefab("Sprout"));
        WorldInstance earth = StartWorld(WorldPrefab("Earth 2", 10f, 9.9f));
        WorldCellStatus[] cells = earth.MyWorldStatus.CellStatus;
        // TotalReset clears each cell first so only the planting and watering below shape the
        // result.
        foreach (WorldCellStatus cell in cells) cell.TotalReset();
        cells[1].ForcePlant(species[0].guid, 0.2f);
        cells[0].Moisture = cells[1].Moisture = cells[2].Moisture = cells[9].Moisture = 1f;
        // Cell 4's seed is not in stasis and must sprout into species 1 at the cell position; cell
        // 6's seed is in stasis and must stay a seed despite its 0.3 moisture.
        cells[4].TryToPlaceSeed(species[1].guid, true, false);
        cells[6].TryToPlaceSeed(species[1].guid, true, true);
        cells[6].Moisture = 0.3f;

        TimeController.Add(3 * 3600);
        // UpdateStatus moves one cell at most an hour at a time, as the stalest-first test shows,
        // so three hours need at least three steps per cell; 4 × 11 = 44 frames are run.
        Host.Frames(4 * earth.NumCells);

        // In this setup the plant gains about 1/48 of scale per hour: three hours take it from 0.2
        // to about 0.2625.
        Assert.InRange(cells[1].PlantScale, 0.2f + 2.9f / 48f, 0.2f + 3.1f / 48f);
        Assert.Equal(1f, cells[1].PlantHealth);
        Assert.True(cells[1].PlantAge > 0f);
        Assert.Equal(species[1].guid, cells[4].PlantType);
        // The sprouted plant has only 1.5 to 2 hours' worth of growth over its start scale, so
        // part of the three hours passes before it sprouts.
        Assert.InRange(cells[4].PlantScale, species[1].startScale + 1.5f / 48f, species[1].startScale + 2f / 48f);
        Assert.Equal(cells[4].CellPosition, GameObject.Find("Sprout(Clone)").transform.position);
        Assert.Equal(Guid.Empty, cells[6].PlantType);
        Assert.True(cells[6].SeedIsInStasis);
        // Cell 9 holds no plant, and its moisture must fall by a fixed amount per second across
        // the three hours.
        Assert.InRange(cells[9].Moisture, 1f - 3.1f * 3600 * 0.00000096450617f, 1f - 3f * 3600 * 0.00000096450617f);

        // Pausing the host must write the status file under the world's name in
        // persistentDataPath.
        Host.Pause(true);
        Assert.True(File.Exists(Application.persistentDataPath + "/Earth 2.worldstatus"));
        // A WorldStatus built with the same cell count and name loads that file, as WasLoaded
        // confirms.
        WorldStatus back = new WorldStatus(earth.NumCells, "Earth 2");
        Assert.True(back.WasLoaded);
        for (int i = 0; i < cells.Length; i++)
        {
            Assert.Equal(cells[i].PlantType, back.CellStatus[i].PlantType);
            Assert.Equal(cells[i].PlantScale, back.CellStatus[i].PlantScale);
            Assert.Equal(cells[i].Moisture, back.CellStatus[i].Moisture);
            Assert.Equal(cells[i].SeedType, back.CellStatus[i].SeedType);
            Assert.Equal(cells[i].SeedIsInStasis, back.CellStatus[i].SeedIsInStasis);
            Assert.Equal(cells[i].PlantFlowerMaturity, back.CellStatus[i].PlantFlowerMaturity);
            // Timestamps must survive within a second; the other fields must match exactly.
            Assert.InRange((cells[i].LastTimeStamp - back.CellStatus[i].LastTimeStamp).TotalSeconds, 0.0, 1.0);
        }
        Assert.Equal(9.9f, back.WaterLevel);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Clicks the debug and NGUI buttons on a radius 40 world with defaults: water wets every cell,
    /// the huge-garden button seeds many cells, reset replants from the defaults and saves, and
    /// replant sets every plant's scale.
    /// </summary>
    [Fact]
    public void GardenButtonsWaterSeedResetAndReplantTheCells()
    {
        ResetScene();
        GameObject prefab = WorldPrefab("Earth 2", 40f, 39.5f);
        WorldDefaults defaults = prefab.AddComponent<WorldDefaults>();
        defaults.preplantedPlantNames = new[] { "Land Plant 01", "Land Plant 02" };
        defaults.stasisSeedPlantNames = new[] { "Land Plant 03" };
        // The assertions accept anything from 1 up to preplantedCount plants and from 1 up to
        // stasisSeedCount stasis seeds after reset.
        defaults.preplantedCount = 5;
        defaults.stasisSeedCount = 4;
        prefab.GetComponent<WorldInstance>().myDefaults = defaults;
        WorldInstance earth = StartWorld(prefab);
        WorldCellStatus[] cells = earth.MyWorldStatus.CellStatus;
        GameObject water = new GameObject("Water Button"), rain = new GameObject("Rain Button"), reset = new GameObject("Reset Button");
        water.AddComponent<DebugWaterWorld>();
        rain.AddComponent<DebugMakeGardenHuge>();
        reset.AddComponent<NGUIButtonResetGarden>();
        new GameObject("UI Camera").AddComponent<UICamera>();

        Assert.True(NGUIHost.Click(water));
        Assert.All(cells, c => Assert.Equal(1f, c.Moisture));
        NGUIHost.Click(rain);
        int seeded = Array.FindAll(cells, c => c.SeedType != Guid.Empty).Length;
        Assert.InRange(seeded, 20, 50);
        Assert.All(cells, c => Assert.False(c.SeedIsInStasis));
        NGUIHost.Click(reset);
        int planted = Array.FindAll(cells, c => c.PlantType != Guid.Empty).Length;
        Assert.InRange(planted, 1, 5);
        // Every planted cell must hold one of the two preplanted names, looked up in the plant
        // database.
        Guid[] named = { PlantDatabase.PropertiesByName["Land Plant 01"].guid, PlantDatabase.PropertiesByName["Land Plant 02"].guid };
        Assert.All(Array.FindAll(cells, c => c.PlantType != Guid.Empty), c => Assert.Contains(c.PlantType, named));
        Assert.InRange(Array.FindAll(cells, c => c.SeedIsInStasis).Length, 1, 4);
        // Reset must leave all moisture at zero and a status file that loads again.
        Assert.All(cells, c => Assert.Equal(0f, c.Moisture));
        Assert.True(new WorldStatus(earth.NumCells, "Earth 2").WasLoaded);
        GameObject replant = new GameObject("Reset Plants Button");
        replant.AddComponent<DebugResetPlants>();
        NGUIHost.Click(replant);
        // DebugResetPlants must set every standing plant back to scale 0.5.
        Assert.All(Array.FindAll(cells, c => c.PlantType != Guid.Empty), c => Assert.Equal(0.5f, c.PlantScale));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Feeds a hand-written status file for three cells: rows with too few or unreadable values, an
    /// unknown field, bad flower indices and a row with no values at all.
    /// </summary>
    [Fact]
    public void MalformedStatusFileLoadsWhatItCanAndWarnsOfTheRest()
    {
        ResetScene();
        File.WriteAllLines(Application.persistentDataPath + "/Mars.worldstatus", new[] {
            "Nutrition\t0.25\tdamp\t0.75",
            "PlantFlowerMaturityX\t0.5\t0.5\t0.5",
            "PlantFlowerMaturity9\t0.5",
            "PlantFlowerMaturity2\t0.125\t0.5",
            "Colour\tred",
            "SeedIsInStasis\tTrue\tyes",
            "WaterLevel",
            "LastTimeStamp\tsoon" });

        // Each row is a field name followed by one tab-separated value per cell, and Mars has
        // three cells.
        WorldStatus status = new WorldStatus(3, "Mars");

        Assert.True(status.WasLoaded);
        // The Nutrition row is read back through Moisture: 0.25 and 0.75 are kept while 'damp'
        // fails and leaves cell 1 at 0.
        Assert.Equal(new[] { 0.25f, 0f, 0.75f }, Array.ConvertAll(status.CellStatus, c => c.Moisture));
        // A short row still fills the cells it covers: flower 2 reads 0.125 for cell 0 and 0.5 for
        // cell 1.
        Assert.Equal(0.125f, status.CellStatus[0].PlantFlowerMaturity[2]);
        Assert.Equal(0.5f, status.CellStatus[1].PlantFlowerMaturity[2]);
        // 'True' sets cell 0's stasis flag, and the unparsable 'yes' leaves cell 1's clear.
        Assert.True(status.CellStatus[0].SeedIsInStasis);
        Assert.False(status.CellStatus[1].SeedIsInStasis);
        Assert.Contains("Warning: Unknown field name in world status file: Colour", Host.Log);
        Assert.Contains("Warning: Flower 9 is out of range.", Host.Log);
        // The unreadable suffix X is reported as flower -1, and flower 9 lies past the range.
        Assert.Contains("Warning: Flower -1 is out of range.", Host.Log);
        // Four values fail to parse, 'damp', 'yes' and 'soon' among them; each gets its own
        // warning while the rest of the file still loads.
        Assert.Equal(4, Host.Log.FindAll(l => l.StartsWith("Warning: Failed to parse data on line")).Count);
        // With no Venus file, nothing loads.
        Assert.False(new WorldStatus(3, "Venus").WasLoaded);
    }

    /// <summary>
    /// With a second, smaller world 100 units out, the nearest world follows the point's position,
    /// destroying it must drop it from the Universe, and cell indices must wrap round the 11-cell
    /// ring.
    /// </summary>
    [Fact]
    public void NearestWorldIsByDistanceToItsSurfaceAndCellIndicesWrapRoundTheRing()
    {
        ResetScene();
        WorldInstance earth = StartWorld(WorldPrefab("Earth 2", 10f, 9.9f));
        WorldInstance moon = StartWorld(WorldPrefab("Moon", 5f, 1f));
        moon.transform.position = new Vector3(100f, 0f, 0f);

        // From x = 60 the moon's surface is about 35 away against Earth's 50; from x = 45 Earth's
        // is about 35 against the moon's 50.
        Assert.Same(moon, Universe.FindNearestWorldInstance(new Vector3(60f, 0f, 0f)));
        Assert.Same(earth, Universe.FindNearestWorldInstance(new Vector3(45f, 0f, 0f)));
        UnityEngine.Object.Destroy(moon.gameObject);
        // A frame lets Destroy take effect, after which the Universe must have forgotten the moon
        // even for a point right beside it.
        Host.Frame();
        Assert.Same(earth, Universe.FindNearestWorldInstance(new Vector3(90f, 0f, 0f)));
        Assert.Single(Universe.AllWorldInstances);

        // With 11 cells, -1 wraps to 10, 11 to 0, 25 to 3, -12 to 10, and 4 stays 4; the
        // WorldInstance and its WorldStatus must agree.
        int[] wrapped = { 10, 0, 3, 10, 4 };
        int[] indices = { -1, 11, 25, -12, 4 };
        for (int i = 0; i < indices.Length; i++)
        {
            Assert.Equal(wrapped[i], earth.WrapCellIndex(indices[i]));
            Assert.Equal(wrapped[i], earth.MyWorldStatus.WrapCellIndex(indices[i]));
        }
        // The difference is the shorter way round: from 1 to 10 through 0 is 2 steps, and from 0
        // to 6 is 5 steps backward rather than 6 forward.
        Assert.Equal(2, earth.MyWorldStatus.DiffBetweenCells(1, 10));
        Assert.Equal(5, earth.MyWorldStatus.DiffBetweenCells(0, 6));
        // NextCell and PrevCell wrap the same way between the last cell and the first.
        Assert.Same(earth.WorldCells[0], earth.WorldCells[10].NextCell);
        Assert.Same(earth.WorldCells[10], earth.WorldCells[0].PrevCell);
    }

    /// <summary>
    /// A three-cell status with hand-set timestamps shows the update order: each UpdateStatus call
    /// takes one cell and moves it forward.
    /// </summary>
    [Fact]
    public void GardenUpdatesTheStalestCellFirst()
    {
        ResetScene();
        WorldStatus status = new WorldStatus(3, "Queue Test");
        DateTime now = TimeController.GetTime();
        status.CellStatus[0].LastTimeStamp = now.AddHours(-3);
        status.CellStatus[1].LastTimeStamp = now.AddHours(-1);
        status.CellStatus[2].LastTimeStamp = now.AddHours(-2);

        // The first pass takes the cells in order, each at most an hour forward: 0 to -2 h, 1 to now, 2 to -1 h.
        for (int i = 0; i < 3; i++) status.UpdateStatus();
        // The fourth call takes the stalest cell, 0 at -2 h, and moves it to -1 h.
        status.UpdateStatus();
        Assert.Equal(now.AddHours(-1), status.CellStatus[0].LastTimeStamp);
        // Cells 0 and 2 are now equally stale: 2 went back into the queue first.
        status.UpdateStatus();
        Assert.Equal(now, status.CellStatus[2].LastTimeStamp);
        Assert.Equal(now.AddHours(-1), status.CellStatus[0].LastTimeStamp);
    }
}
