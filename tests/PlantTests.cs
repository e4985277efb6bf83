/*
 * Covers the plant systems in the test host: the species database, plants placed on world cells
 * and grown from cell status, the first stem build, the default maker that grows and saves a
 * sample, the seeder keys, pooled trees and grass, and hybrids from blossoms. Helpers register the
 * pooled prefabs through TestScene.Centre and build a world through TestScene.World before any
 * plant is created. Every test begins with ResetScene. Dispose restores the two ApplicationOptions
 * a test may change. Tests that save shipped species switch the working folder to the player's
 * data folder and switch it back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The plants: species database, growth, tools, procedural tree, grass, hybrids.
public class PlantTests : IDisposable
{
    // The growth mode and the always-healthy garden are options the scene sets; other areas' tests expect the defaults.
    public void Dispose()
    {
        ApplicationOptions.PlantGrowthMode = PlantGrowthMode.Normal;
        ApplicationOptions.WorldAlwaysHealthy = false;
    }

    // The database loads once a session and has no way to forget: its flag is cleared by reflection, so the next
    // access loads the shipped species and the player's folder afresh. The universe keeps its worlds in statics, and
    // a world destroyed by an earlier reset stays registered by name (FindNearestWorldInstance prunes only the list):
    // both are emptied by reflection too.
    static void ResetScene()
    {
        // These names must match the private fields exactly; if a field is renamed, GetField
        // returns null and SetValue throws NullReferenceException.
        typeof(Universe).GetField("allWorldInstances", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<WorldInstance>());
        typeof(Universe).GetField("worldInstancesByName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Dictionary<string, WorldInstance>());
        Host.Reset();
        ReloadDatabase();
        Folk.MasterDriver.Clear();
        Folk.MasterFolkList.Clear();
    }

    static void ReloadDatabase()
    {
        // Only the flag is cleared. After a save, this makes the next lookup read the custom
        // folder again, which is how tests show that a saved plant comes back from disk.
        typeof(PlantDatabase).GetField("isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    static WorldInstance World(string name, float radius, float waterLevel, GrassRoots grass = null)
    {
        // The last argument is optional GrassRoots for the world's cells; three frames run before
        // any test reads the cells.
        WorldInstance wi = TestScene.World(name, Vector3.zero, radius, waterLevel, 1f, grass);
        Host.Frames(3);
        return wi;
    }

    // A driver above a cell of the world: the cell manager animates the cells around it.
    static FloatingFolk Driver(WorldInstance world, int cell)
    {
        GameObject go = new GameObject("Driver");
        // The object stays inactive while the rigidbody and flags are set, so activation at the
        // end finds IsDriver and the position already in place.
        go.SetActive(false);
        go.AddComponent<Rigidbody>().isKinematic = true;
        FloatingFolk folk = go.AddComponent<FloatingFolk>();
        folk.IsDriver = true;
        folk.CheaperHeightCheck = true;
        // The driver sits two units out from the cell's centre, along the cell's own up turned
        // into world space.
        go.transform.position = world.WorldCells[cell].transform.position + world.WorldCells[cell].CellToWorldRotation * Vector3.up * 2f;
        go.SetActive(true);
        return folk;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static SpriteRelativeScaler Sprite(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<SpriteRelativeScaler>();
    }

    // The plant prefabs the species name: a meshed root with its branch instantiator, a maple leaf, a simple flower.
    // A sample's root (the designer's scene) carries the growth drivers too.
    static GameObject PlantCentres(bool sample = false)
    {
        GameObject root = Host.NewPrefab("Plant Root Meshed");
        PlantRootMeshed meshed = root.AddComponent<PlantRootMeshed>();
        // The instantiator lives on a child, so that child's localScale is the stem scale the
        // growth tests read.
        meshed.plantBranchInstantiator = Child(root, "Branches").AddComponent<PlantBranchInstantiator>();
        meshed.plantBranchInstantiator.materials = new[] { Host.NewMaterial("Plant Trunk") };
        if (sample)
        {
            root.AddComponent<PlantRootOscillateLife>().myRoot = meshed;
            root.AddComponent<PlantRootOscillateBlossoms>().myRoot = meshed;
        }
        // This is the RC name that ResolveTypeToRCName gives for a root, as the database test
        // checks.
        TestScene.Centre("RC_PlantBudRootsMeshed", root);

        GameObject leaf = Host.NewPrefab("Plant Leaf Maple");
        PlantBudLeaf budLeaf = leaf.AddComponent<PlantBudLeaf>();
        budLeaf.leafSprites = new[] { Sprite(leaf, "Leaf") };
        PlantBitTwister twister = budLeaf.leafSprites[0].gameObject.AddComponent<PlantBitTwister>();
        twister.theTransform = twister.transform;
        // The twister is listed on the leaf so growth can turn it; the growth test expects its
        // rotation to leave identity.
        budLeaf.twisters.Add(twister);
        TestScene.Centre("RC_PlantLeaf_01_Maple", leaf);

        GameObject flower = Host.NewPrefab("Plant Flower Simple");
        PlantBudFlower budFlower = flower.AddComponent<PlantBudFlower>();
        budFlower.bloomObj = Child(flower, "Bloom");
        budFlower.budObj = Child(flower, "Bud");
        budFlower.flowerColourASprites = new[] { Sprite(budFlower.bloomObj, "Petals") };
        budFlower.flowerColourBSprites = new[] { Sprite(budFlower.budObj, "Bud Tip") };
        budFlower.stemColourSprites = new SpriteRelativeScaler[0];
        budFlower.flowerGlowSprite = new[] { Sprite(budFlower.bloomObj, "Glow") };
        budFlower.mySphereCollider = flower.AddComponent<SphereCollider>();
        TestScene.Centre("RC_PlantBudFlower_01_Simple", flower);
        return root;
    }

    [Fact]
    public void DatabaseFindsShippedSpeciesByNameAndGuidAndLoadsACustomPlantBack()
    {
        ResetScene();
        new GameObject("Tester").AddComponent<PlantDatabaseTester>();
        Host.Frame();
        // The tester only reports its checks in the log, so the test looks for the expected text
        // there.
        Assert.Contains("Should be true: True", Host.Log);
        Assert.Contains("Should be false: False", Host.Log);

        // The names HeyShuDefaults and WorldDefaults look up.
        List<string> names = new List<string> { "Twinkleberry", "Bubbly Yellowbottom", "Nobbyweed", "Bunchbush", "Wiggle Top", "Spitweed", "Winter Palm", "Aqua Carrots" };
        // The "00" format gives Land Plant 01 to 90; with the eight named species that makes 98
        // names, against the 99 entries counted below.
        for (int i = 1; i <= 90; i++) names.Add("Land Plant " + i.ToString("00"));
        // Each name must lead to the same object as its guid, so both indexes share one instance
        // per species.
        Assert.All(names, n => Assert.Same(PlantDatabase.PropertiesByName[n], PlantDatabase.PropertiesByGuid[PlantDatabase.PropertiesByName[n].guid]));
        Assert.Equal(99, PlantDatabase.PropertiesByGuid.Count);

        PlantProperties mine = PlantProperties.NewPlant();
        Assert.Equal("RC_PlantBudRootsMeshed", mine.ResolveTypeToRCName(PlantBudType.Root));
        mine.plantName = "My Fern";
        mine.leafiness = 9;
        mine.colourLeaf = new Color(0.1f, 0.6f, 0.2f);
        mine.SaveAsCustomPlant();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "MyPlants", mine.guid + ".xml")));
        // The file is written to MyPlants, named by guid, but the loaded database does not see it
        // until it is reloaded.
        Assert.False(PlantDatabase.PlantExists(mine.guid));

        ReloadDatabase();
        PlantProperties loaded = PlantDatabase.PropertiesByGuid[mine.guid];
        Assert.Same(loaded, PlantDatabase.PropertiesByName["My Fern"]);
        Assert.Equal(9, loaded.leafiness);
        Assert.Equal(mine.colourLeaf, loaded.colourLeaf);
        // One more than the 99 shipped species.
        Assert.Equal(100, PlantDatabase.PropertiesByGuid.Count);
    }

    [Fact]
    public void PlantFromItsPoolOnACellBuildsItsStemGrowsWithLifeAndPlacesFlowersAndLeaves()
    {
        ResetScene();
        PlantCentres();
        ApplicationOptions.WorldAlwaysHealthy = true;
        WorldInstance earth = World("Earth 2", 10f, 5f);
        PlantProperties species = PlantDatabase.PropertiesByName["Land Plant 01"];
        WorldCellStatus status = earth.MyWorldStatus.CellStatus[2];
        // The plant exists only as cell status until the driver above cell 2 and the frames that
        // follow bring the cell to life.
        status.ForcePlant(species.guid, 0.6f);
        Driver(earth, 2);
        Host.Frames(earth.NumCells + 1);

        WorldCell cell = earth.WorldCells[2];
        PlantRootMeshed plant = (PlantRootMeshed)cell.MyPlant;
        Assert.Same(cell, plant.OwningCell);
        Assert.Same(species, plant.ThePlantProperties);
        int nodes = 0;
        foreach (PlantStem stem in plant.AllStemsFlattened) nodes += stem.Nodes.Count;
        // Each stem node counts as one step, so summing nodes over the flattened stems gives
        // NumberOfSteps.
        Assert.Equal(plant.NumberOfSteps, nodes);
        Mesh branches = plant.plantBranchInstantiator.GetComponent<MeshFilter>().mesh;
        // The branch mesh holds 3 vertices and 12 indices per node; for example, 10 nodes give 30
        // vertices and 120 indices.
        Assert.Equal(3 * nodes, branches.vertices.Length);
        Assert.Equal(12 * nodes, branches.triangles.Length);
        Assert.All(branches.colors, c => Assert.Equal(species.colourStemThick, c));
        Assert.Equal(species.maxFlowers, plant.ActiveFlowers.Count);
        Assert.Equal(species.leafiness, plant.GetComponentsInChildren<PlantBudLeaf>().Length);
        // Details hang straight from the plant's own transform, not from a stem or a bud.
        Assert.All(plant.GetComponentsInChildren<PlantBudDetail>(), d => Assert.Same(plant.transform, d.transform.parent));

        PlantBitTwister twister = plant.GetComponentInChildren<PlantBitTwister>();
        Transform stemScale = plant.plantBranchInstantiator.transform;
        Assert.InRange(stemScale.localScale.x, 0f, 0.3f);
        // With flower 0 forced to full maturity, six seconds bring the stem within 0.05 of the
        // status' scale and make that flower bloom; flower 1 blooms only if its own maturity is
        // already 1.
        status.PlantFlowerMaturity[0] = 1f;
        Host.RunSeconds(6f);
        Assert.Equal(status.PlantScale, plant.TargetPlantScale);
        Assert.InRange(stemScale.localScale.x, plant.TargetPlantScale - 0.05f, plant.TargetPlantScale + 0.05f);
        Assert.True(plant.ActiveFlowers[0].IsBlooming && plant.ActiveFlowers[0].bloomObj.activeSelf);
        Assert.Equal(status.PlantFlowerMaturity[1] == 1f, plant.ActiveFlowers[1].IsBlooming);
        Assert.NotEqual(Quaternion.identity, twister.transform.localRotation);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FirstBuildRoutinesOppositeCurveBranchesBendAgainstTheCurve()
    {
        ResetScene();
        PlantCentres();
        PlantProperties species = PlantProperties.NewPlant();
        species.offshootAngleType = OffshootAngleType.OppositeCurve;
        // With ChanceOfShoot at 1, the sides check at the end passes only if the builds produce
        // branching nodes of both curve signs.
        species.ChanceOfShoot = new[] { 1f };
        species.MaxBudOrder = 1;
        species.MaxBudDepth = 4;
        PlantRootMeshed plant = RecyclingCentre.CreateNew("RC_PlantBudRootsMeshed").GetComponent<PlantRootMeshed>();
        plant.Init(species, plant, 0, 1);

        // The side of the curve is picked at random: both come up over these seeds.
        bool[] sides = new bool[2];
        for (int seed = 0; seed < 10; seed++)
        {
            // Seeding Unity's generator makes each of the ten builds repeatable.
            UnityEngine.Random.seed = seed;
            foreach (PlantStemNode node in PlantBudStem.InitStemVer1(plant).Nodes.FindAll(n => n.SubStems.Count > 0))
            {
                // Both angles are folded into -180..180 so their signs can be compared.
                float curve = MathHelpers.AngleForceToPlusMinus180(node.RotationRate.eulerAngles.z);
                float bend = MathHelpers.AngleForceToPlusMinus180((node.SubStems[0].Nodes[0].Rotation * Quaternion.Inverse(node.Rotation)).eulerAngles.z);
                // A negative product means the first substem node turns against the parent's
                // curve; a curve of +10 with a bend of -25 gives -250 and passes.
                Assert.True(curve * bend < 0, curve + " then " + bend);
                // Index 0 records a negative curve and index 1 a positive one; a zero curve would
                // already have failed the check above.
                sides[curve < 0 ? 0 : 1] = true;
            }
        }
        Assert.Equal(new[] { true, true }, sides);
    }

    [Fact]
    public void BranchesBuiltAfterAShutdownWithNoBuildRunningStayShown()
    {
        ResetScene();
        PlantCentres();
        PlantRootMeshed plant = RecyclingCentre.CreateNew("RC_PlantBudRootsMeshed").GetComponent<PlantRootMeshed>();
        // The shutdown comes before Init, and the build that follows must still leave the branches
        // instantiated with a mesh.
        plant.plantBranchInstantiator.OnShutDown();
        plant.Init(PlantDatabase.PropertiesByName["Land Plant 01"], plant, 0, 1);
        Host.Frames(2);
        Assert.True(plant.plantBranchInstantiator.IsInstantiated);
        Assert.NotNull(plant.plantBranchInstantiator.GetComponent<MeshFilter>().sharedMesh);
    }

    static PlantDefaultMaker Maker(string plantName)
    {
        // A camera tagged MainCamera is made so that Camera.main has one to find while the maker
        // runs.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject go = new GameObject("Plant Default Maker");
        go.SetActive(false);
        PlantDefaultMaker maker = go.AddComponent<PlantDefaultMaker>();
        // plantName is set while the object is inactive, so it is already in place when Awake and
        // OnEnable run on activation.
        maker.plantName = plantName;
        go.SetActive(true);
        return maker;
    }

    [Fact]
    public void MakerBuildsAGrownSampleAndSavesItsSpeciesFile()
    {
        ResetScene();
        GameObject root = PlantCentres(true);
        // The sample root also gets PlantRootMakeLife1, on top of the oscillators that
        // PlantCentres(true) adds.
        root.AddComponent<PlantRootMakeLife1>().myRoot = root.GetComponent<PlantRoot>();
        // The maker saves under Assets/Resources of the working folder, while Resources reads beside the program:
        // the working folder is the player's temporary one while it runs, so the shipped species stay as built.
        string programFolder = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(Application.persistentDataPath);
        try
        {
            PlantDefaultMaker maker = Maker("Acer Saccharum");
            maker.saveIt = true;
            Host.RunSeconds(4f);

            PlantRootMeshed sample = maker.GetComponentInChildren<PlantRootMeshed>();
            // The sample grown for saving has its oscillation switched off and sits at full scale,
            // with its stem within 0.05 of 1.
            Assert.False(sample.GetComponent<PlantRootOscillateLife>().enabled);
            Assert.Equal(1f, sample.TargetPlantScale);
            Assert.InRange(sample.plantBranchInstantiator.transform.localScale.x, 0.95f, 1f);
            PlantProperties shipped = PlantDatabase.PropertiesByName["Acer Saccharum"];
            // SuggestedDepth is the log, to base Efficiency, of 0.02 over stemThickness: a
            // thickness of 0.32 with Efficiency 0.5 gives log base 0.5 of 0.0625, which is 4.
            Assert.Equal(Math.Log(0.02 / shipped.stemThickness, shipped.Efficiency), maker.SuggestedDepth, 3);
            string file = Path.Combine("Assets", "Resources", "DefaultPlants", "Acer Saccharum.xml");
            // The saved file is read with XmlSerializer directly, not through the database, and
            // must carry the shipped guid and depth.
            PlantProperties saved = (PlantProperties)new System.Xml.Serialization.XmlSerializer(typeof(PlantProperties)).Deserialize(new StringReader(File.ReadAllText(file)));
            Assert.Equal(shipped.guid, saved.guid);
            Assert.Equal(shipped.MaxBudDepth, saved.MaxBudDepth);
            Assert.Contains("Saved plant Acer Saccharum.", Host.Log);
        }
        finally
        {
            Directory.SetCurrentDirectory(programFolder);
        }
    }

    [Fact]
    public void OscillatingGrowthSwingsLifeAndBlossomsWithinTheirLimits()
    {
        ResetScene();
        ApplicationOptions.PlantGrowthMode = PlantGrowthMode.Oscillate;
        PlantCentres(true);
        PlantDefaultMaker maker = Maker("Land Plant 02");
        Host.Frame();
        PlantRootMeshed sample = maker.GetComponentInChildren<PlantRootMeshed>();
        float least = 1f, most = 0f;
        bool bloomed = false;
        // Over 600 frames the scale has to reach both ends of its swing, the species' startScale
        // and 1, and the first flower has to bloom at least once.
        for (int i = 0; i < 600; i++)
        {
            Host.Frame();
            least = Mathf.Min(least, sample.TargetPlantScale);
            most = Mathf.Max(most, sample.TargetPlantScale);
            bloomed |= sample.ActiveFlowers[0].IsBlooming;
        }
        Assert.Equal(sample.ThePlantProperties.startScale, least);
        Assert.Equal(1f, most);
        Assert.True(bloomed);

        // Life outside 0..1 lands on the ends: 1.7 gives full stem scale and -0.5 gives zero.
        sample.SetLifeInstant(1.7f);
        Assert.Equal(Vector3.one, sample.plantBranchInstantiator.transform.localScale);
        sample.SetLifeInstant(-0.5f);
        Assert.Equal(Vector3.zero, sample.plantBranchInstantiator.transform.localScale);
    }

    [Fact]
    public void SeederKeysPlantTheListedSpeciesUnderTheFolk()
    {
        ResetScene();
        TestScene.Centre("RC_Sprout", Host.NewPrefab("Sprout"));
        WorldInstance earth = World("Earth 2", 10f, 5f);
        GameObject shu = new GameObject("Shu");
        shu.AddComponent<Rigidbody>().isKinematic = true;
        FloatingFolk folk = shu.AddComponent<FloatingFolk>();
        folk.CheaperHeightCheck = true;
        // The world's centre is at the origin, so 1.2 times the cell's position puts Shu straight
        // out above cell 4.
        shu.transform.position = earth.WorldCells[4].transform.position * 1.2f;
        PlantSeederAmazing seeder = new GameObject("Seeder").AddComponent<PlantSeederAmazing>();
        seeder.myShu = folk;
        seeder.plantNames.Add("Twinkleberry");
        // Blut is not a species, so pressing its key (Alpha2) leaves the seed empty, while Alpha1
        // seeds Twinkleberry.
        seeder.plantNames.Add("Blut");
        Host.Frames(2);
        // This is the cell Shu last stood over, which the two frames above set.
        WorldCellStatus status = earth.MyWorldStatus.CellStatus[folk.LastCellIndexOnWorld];

        TestScene.Press(KeyCode.Alpha2);
        Assert.Equal(Guid.Empty, status.SeedType);
        TestScene.Press(KeyCode.Alpha1);
        Assert.Equal(PlantDatabase.PropertiesByName["Twinkleberry"].guid, status.SeedType);
        Host.Frames(24 * earth.NumCells);
        Assert.Equal(PlantDatabase.PropertiesByName["Twinkleberry"].guid, status.PlantType);
        // Four PageUp presses bring the cell's plant scale to 1, four PageDown presses bring it to
        // near 0, and Delete clears the plant.
        for (int i = 0; i < 4; i++) TestScene.Press(KeyCode.PageUp);
        Assert.Equal(1f, status.PlantScale);
        for (int i = 0; i < 4; i++) TestScene.Press(KeyCode.PageDown);
        Assert.InRange(status.PlantScale, 0f, 0.01f);
        TestScene.Press(KeyCode.Delete);
        Assert.Equal(Guid.Empty, status.PlantType);
    }

    static GameObject TreePartPrefab<T>(string name, string branchRC) where T : TreePart
    {
        GameObject prefab = Host.NewPrefab(name);
        T part = prefab.AddComponent<T>();
        part.representation = Child(prefab, "Look");
        // branchRC names the pooled prefab a part spawns at its tip, one unit up; it is empty for
        // leaves, which spawn nothing.
        part.branchRC = branchRC;
        part.branchPoint = Child(prefab, "Tip").transform;
        part.branchPoint.localPosition = Vector3.up;
        part.scaleRoot = prefab.transform;
        return prefab;
    }

    [Fact]
    public void GrowerRaisesAPooledTreesLifeSoItsBranchesThenLeavesAppear()
    {
        ResetScene();
        TestScene.Centre("RC_TreeBranch", TreePartPrefab<TreePart>("Branch", "RC_TreeLeaves"));
        GameObject leaves = TreePartPrefab<TreeLeaves>("Leaves", "");
        leaves.GetComponent<TreeLeaves>().myCollider = leaves.AddComponent<SphereCollider>();
        TestScene.Centre("RC_TreeLeaves", leaves);
        GameObject tree = TreePartPrefab<TreeRoot>("Tree", "RC_TreeBranch");
        // A depth of 2 yields 2 branches and 4 leaf tufts in all, the counts checked below.
        tree.GetComponent<TreeRoot>().childrenDepth = 2;
        tree.AddComponent<TreeGrower>().myRoot = tree.GetComponent<TreeRoot>();
        tree.GetComponent<TreeGrower>().growthRate = 0.5f;
        TestScene.Centre("RC_Tree", tree);

        RecycleableItem item = RecyclingCentre.CreateNew("RC_Tree", Vector3.zero, Quaternion.identity, 7);
        TreeGrower grower = item.GetComponent<TreeGrower>();
        TreePart[] branches = Array.FindAll(item.GetComponentsInChildren<TreePart>(), p => p.GetType() == typeof(TreePart));
        TreeLeaves[] tufts = item.GetComponentsInChildren<TreeLeaves>();
        Assert.Equal(2, branches.Length);
        Assert.Equal(4, tufts.Length);

        // A growth rate of 0.5 over 0.8 s gives a life of about 0.4: the branches show but the
        // leaves do not yet.
        Host.RunSeconds(0.8f);
        Assert.InRange(grower.myRoot.life, 0.39f, 0.41f);
        Assert.All(branches, b => Assert.True(b.representation.activeSelf));
        Assert.All(tufts, t => Assert.False(t.representation.activeSelf));
        // By 1.2 s the leaves show, but their colliders stay off until life is full.
        Host.RunSeconds(0.4f);
        Assert.All(tufts, t => Assert.True(t.representation.activeSelf && !t.myCollider.enabled));
        Host.RunSeconds(1f);
        // By 2.2 s life is held at 1 and the grower has switched itself off.
        Assert.Equal(1f, grower.myRoot.life);
        Assert.False(grower.enabled);
        Assert.All(tufts, t => Assert.True(t.myCollider.enabled));
        Assert.All(branches, b => Assert.InRange(b.transform.localScale.y, 0.4f, 0.85f));
    }

    static GameObject TuftPrefab(string name, float width, Material material)
    {
        GameObject prefab = Host.NewPrefab(name);
        prefab.AddComponent<MeshFilter>();
        prefab.AddComponent<MeshRenderer>().sharedMaterial = material;
        GrassTuff tuft = prefab.AddComponent<GrassTuff>();
        // The prefab's name, made unique by a fresh Guid at the call, is also used as the mesh
        // name.
        tuft.meshName = name;
        tuft.tuffWidth = width;
        return prefab;
    }

    [Fact]
    public void GrassRootsLayTuftsAlongDryCellsAndRaiseThemWithMoisture()
    {
        ResetScene();
        ApplicationOptions.WorldAlwaysHealthy = true;
        Material grass = Host.NewMaterial("Grass");
        GrassRoots roots = Host.NewPrefab("Grass Roots").AddComponent<GrassRoots>();
        roots.grassTuffPrefabs = new[] { TuftPrefab("Tuft Wide " + Guid.NewGuid(), 4f, grass), TuftPrefab("Tuft Narrow " + Guid.NewGuid(), 2f, grass) };
        // A water level of 9.7 on a radius-10 world leaves some cells watery, which the first
        // check relies on.
        WorldInstance earth = World("Earth 2", 10f, 9.7f, roots);
        GrassManager manager = new GameObject("Grass Manager").AddComponent<GrassManager>();
        manager.grassMaterialRef = grass;
        FloatingFolk driver = Driver(earth, 3);

        Assert.Contains(earth.WorldCells, c => c.IsWatery);
        foreach (WorldCell cell in earth.WorldCells)
        {
            // A cell has grass exactly when it is dry and its steepness is within
            // STEEPNESS_MAX_FOR_GRASS.
            Assert.Equal(cell.IsWatery || cell.CellSteepness > WorldCellStatus.STEEPNESS_MAX_FOR_GRASS, cell.grassRoot == null);
        }
        GrassRoots cellGrass = earth.WorldCells[3].grassRoot;
        Assert.True(cellGrass.grassTuffs.Count >= 2);
        Assert.All(cellGrass.grassTuffs, t => Assert.Same(cellGrass.transform, t.transform.parent));
        // Each tuft mesh has 11 vertices per unit of rounded width: 44 for the wide tuft and 22
        // for the narrow one.
        Assert.All(cellGrass.grassTuffs, t => Assert.Equal(11 * Mathf.RoundToInt(t.tuffWidth), t.GetComponent<MeshFilter>().sharedMesh.vertices.Length));
        Host.Frames(2);
        // Two frames in, the tufts are still sunk about 1.5 below their full length.
        Assert.InRange(cellGrass.lengthOffsetCurrent, -1.5f, -1.45f);

        Host.RunSeconds(2f);
        // After two seconds the offset settles at -0.1, and the first tuft sits at its centre
        // moved by that offset along its axis.
        Assert.Equal(-0.1f, cellGrass.lengthOffsetCurrent, 3);
        Assert.InRange(Vector3.Distance(cellGrass.grassCentralPositions[0] + cellGrass.grassOffsetAxes[0] * -0.1f, cellGrass.grassTuffs[0].transform.position), 0f, 1e-4f);
        // The material's _charPositions colour carries the driver's x and y in its red and green
        // channels.
        Color charPositions = grass.GetColor("_charPositions");
        Assert.Equal(driver.transform.position.x, charPositions.r);
        Assert.Equal(driver.transform.position.y, charPositions.g);
    }

    static PlantProperties CustomSpecies(string genus, string species, int leafiness, float hybridisation)
    {
        PlantProperties plant = PlantProperties.NewPlant();
        plant.plantGenus = genus;
        plant.plantSpecies = species;
        plant.plantName = genus + " " + species;
        plant.leafiness = leafiness;
        // Here a factor of 1 makes the parents eager; the reluctant-parents test passes 0.
        plant.HybridisationFactor = hybridisation;
        plant.SaveAsCustomPlant();
        return plant;
    }

    [Fact]
    public void BlossomsOfEagerParentsMakeAHybridSavedAsACustomPlant()
    {
        ResetScene();
        PlantProperties alpha = CustomSpecies("Planticus", "Alpha", 2, 1f);
        PlantProperties beta = CustomSpecies("Bloomus", "Beta", 9, 1f);
        // Blossom is a value type, or seeding an element of a fresh array would fail on null; here
        // two blossoms are seeded and the third stays empty.
        Blossom[] blossoms = new Blossom[3];
        blossoms[0].SeedWith(alpha.guid);
        blossoms[1].SeedWith(beta.guid, null);

        Blossom hybrid = Seeding.DistillBlossomFromSet(blossoms, 2);

        Assert.True(hybrid.IsSeeded);
        PlantProperties made = PlantDatabase.PropertiesByGuid[hybrid.SeedSeed];
        Assert.DoesNotContain(made.guid, new[] { alpha.guid, beta.guid });
        // The hybrid takes the name of whichever parent it shares leafiness with: 2 means alpha,
        // otherwise beta.
        PlantProperties parent = made.leafiness == 2 ? alpha : beta;
        Assert.Equal(parent.plantName, made.plantName);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "MyPlants", made.guid + ".xml")));
        ReloadDatabase();
        Assert.Equal(made.leafiness, PlantDatabase.PropertiesByGuid[hybrid.SeedSeed].leafiness);
    }

    [Fact]
    public void ARepeatedShippedGuidIsRenewedAndSavedARepeatedCustomGuidIsSkippedAndUnknownNamesAreMissing()
    {
        ResetScene();
        // PlantExists returns false for a missing name, while the name index throws
        // KeyNotFoundException.
        Assert.False(PlantDatabase.PlantExists("Blut"));
        Assert.Throws<KeyNotFoundException>(() => PlantDatabase.PropertiesByName["Blut"]);
        Guid spitweed = PlantDatabase.PropertiesByName["Spitweed"].guid;

        // A second shipped file with Spitweed's guid, beside the program for this test only; the renewed one is saved
        // under the working folder (the player's temporary one here).
        string shipped = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "DefaultPlants");
        string twinFile = Path.Combine(shipped, "Spitweed_2.xml");
        // The copy keeps Spitweed's guid and changes only the name text, so two shipped files
        // share one guid.
        File.WriteAllText(twinFile, File.ReadAllText(Path.Combine(shipped, "Spitweed.xml")).Replace(">Spitweed<", ">Spitweed_2<"));
        string programFolder = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(Application.persistentDataPath);
        try
        {
            ReloadDatabase();
            PlantProperties twin = PlantDatabase.PropertiesByName["Spitweed_2"];
            // The original keeps its guid; the copy gets a new one, is indexed under it, and its
            // file under the working folder is rewritten with it.
            Assert.Equal(spitweed, PlantDatabase.PropertiesByName["Spitweed"].guid);
            Assert.NotEqual(spitweed, twin.guid);
            Assert.Same(twin, PlantDatabase.PropertiesByGuid[twin.guid]);
            Assert.Contains("<guid>" + twin.guid + "</guid>", File.ReadAllText(Path.Combine("Assets", "Resources", "DefaultPlants", "Spitweed_2.xml")));
        }
        finally
        {
            // The copy is deleted in finally, so later loads see only the real shipped set.
            File.Delete(twinFile);
            Directory.SetCurrentDirectory(programFolder);
        }

        PlantProperties clash = PlantProperties.NewPlant();
        clash.guid = spitweed;
        clash.plantName = "Clash";
        clash.SaveAsCustomPlant();
        ReloadDatabase();
        // A custom plant that reuses a shipped guid is skipped on load: the guid still finds
        // Spitweed, and Clash is absent.
        Assert.Same(PlantDatabase.PropertiesByName["Spitweed"], PlantDatabase.PropertiesByGuid[spitweed]);
        Assert.False(PlantDatabase.PlantExists("Clash"));
    }

    [Fact]
    public void ReluctantParentsGiveBackOneOfTheirBlossomsAndABlossomIsSeededOnce()
    {
        ResetScene();
        PlantProperties alpha = CustomSpecies("Planticus", "Alpha", 2, 0f);
        PlantProperties beta = CustomSpecies("Bloomus", "Beta", 9, 0f);
        Blossom[] blossoms = new Blossom[2];
        blossoms[0].SeedWith(alpha.guid);
        blossoms[1].SeedWith(beta.guid);
        // The species count is taken before distilling and must be unchanged afterwards, because
        // no hybrid is added.
        int species = PlantDatabase.PropertiesByGuid.Count;

        Blossom picked = Seeding.DistillBlossomFromSet(blossoms, 2);
        Assert.Contains(picked.SeedSeed, new[] { alpha.guid, beta.guid });
        Assert.Equal(species, PlantDatabase.PropertiesByGuid.Count);
        // The custom folder holds only the two parents' files.
        Assert.Equal(2, Directory.GetFiles(PlantDatabase.CustomPlantsDirectory).Length);

        // Seeding blossom 0 with beta leaves beta as its seed and exactly one error logged since
        // the reset; FreeSeed then empties the blossom.
        blossoms[0].SeedWith(beta.guid);
        Assert.Equal(beta.guid, blossoms[0].SeedSeed);
        Assert.Single(Host.Errors);
        blossoms[0].FreeSeed();
        Assert.False(blossoms[0].IsSeeded);
    }
}
