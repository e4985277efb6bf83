/*
 * Builds Shu, its helpers and the TouchSqueet and long-tail variants in a scripted scene, drives
 * them with simulated input, contacts and frames through Host, and asserts the state they reach.
 * Each test starts from FolkTests.ResetScene, assembles its objects while they are still inactive,
 * activates them, hands Shu to a human-input controller with FolkTests.Steer, then advances time
 * with Host.Frame, Host.Frames or Host.RunSeconds between assertions. The builders NewShu, Body,
 * Quills, Species, Moods and LongTailShu return parts the tests wire together. State kept outside
 * the scene is reset by hand: the plant database's loaded flag, the static TouchSqueet.Properties,
 * and the tuning XML files on disk.
 */
using System;
using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// Shu: movement, garden actions and the green-thumb UI, body visuals, the tuning editors and the TouchSqueet
// prototype, the long-tail Shu.
public class ShuTests
{
    // Shu as the main scene holds it, left inactive for the caller to finish: "Shu Folk" tagged Player, driving the
    // cameras, its properties from "Shu Properties/Shu" (and "Shu AirShip" in flight), no jump effects.
    static Shu NewShu(Vector3 position)
    {
        // FolkTests.NewFolk returns the folk inactive, so the fields set below are in place before
        // any of Shu's activation code runs.
        Shu shu = FolkTests.NewFolk<Shu>("Shu Folk", position);
        shu.tag = "Player";
        shu.IsDriver = true;
        shu.propertyFile = "Shu";
        shu.propertyFileAirShip = "Shu AirShip";
        // An empty array rather than null, so code that loops over the jump effects finds nothing
        // to play.
        shu.jumpEffects = new ParticleSystem[0];
        return shu;
    }

    /// <summary>
    /// Places the new object exactly at its parent's position, so helpers that anchor things to Shu
    /// start them at Shu's centre.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// The object is always named "Eyes", whatever it is used for; callers that need a second
    /// animator get a second object of the same name.
    /// </summary>
    static tk2dSpriteAnimator Animator(Transform parent, params string[] clips)
    {
        tk2dSpriteAnimator animator = Child("Eyes", parent).AddComponent<tk2dSpriteAnimator>();
        // Each clip gets 10 fps and a single frame named after the clip plus " 1", so "Eyes Blink"
        // holds one frame, "Eyes Blink 1". That is enough for IsPlaying checks on the clip name.
        animator.clips = Array.ConvertAll(clips, c => new tk2dSpriteAnimationClip { name = c, fps = 10f, frames = new[] { c + " 1" } });
        return animator;
    }

    // Quills scattered over a ring, built by a mesh instantiator under the body.
    static MeshInstantiator Quills(Transform parent, out ShuQuillDispersalMB dispersal)
    {
        GameObject quills = Child("Quills", parent);
        RingsMB quill = quills.AddComponent<RingsMB>();
        // Segments and included segments are both 4 and there is one ring, so each quill is one
        // small ring mesh that the dispersal copies.
        quill.segments = quill.includedSegments = 4;
        quill.rings = 1;
        dispersal = quills.AddComponent<ShuQuillDispersalMB>();
        dispersal.quillSource = quill;
        // The body test checks the merged mesh against this count: vertices and triangles are
        // exactly 12 times those of one quill.
        dispersal.numQuills = 12;
        MeshInstantiator instance = quills.AddComponent<MeshInstantiator>();
        instance.meshProducer = dispersal;
        instance.material = Host.NewMaterial("Quills");
        return instance;
    }

    // A species whose plant, eaten, gives three blossoms worth a tenth of the nitro store each, saved at run time by
    // the game's own PlantProperties into the player's folder; its roots and flowers from their recycling centres.
    // The database loads once a session and has no way to forget: its flag is cleared by reflection.
    static PlantProperties Species()
    {
        // The values below are chosen for the eating test: plant nitro 0.2 is the store after
        // eating, and 1.2 per blossom spread over 12 gives the 0.1 added for each blossom eaten
        // later.
        PlantProperties species = PlantProperties.NewPlant();
        species.plantName = "Shu Test Bloom";
        species.recyclingCentreRoots = "RC_Test Roots";
        species.recyclingCentreFlowers = "RC_Test Blossom";
        species.leafiness = 0;
        species.maxFlowers = 0;
        species.blossomsPerFlower = 3;
        species.plantNitro = 0.2f;
        species.blossomNitro = 1.2f;
        species.minutesToFullSize = 200f;
        // The species must be saved before the loaded flag is cleared, so the next database load
        // finds it among the custom plants.
        species.SaveAsCustomPlant();
        // GetField returns null if the field is renamed, and SetValue then throws a
        // NullReferenceException, so a rename shows up as a failing test rather than a stale
        // database.
        typeof(PlantDatabase).GetField("isLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        // The roots prefab only needs a PlantRoot component; the test later reads it back through
        // the cell's MyPlant.
        TestScene.Centre("RC_Test Roots", Host.NewPrefab("Roots")).prefab.gameObject.AddComponent<PlantRoot>();
        GameObject blossom = Host.NewPrefab("Blossom");
        PlantBudFlower flower = blossom.AddComponent<PlantBudFlower>();
        flower.bloomObj = Child("Bloom", blossom.transform);
        flower.budObj = Child("Bud", blossom.transform);
        flower.mySphereCollider = blossom.AddComponent<SphereCollider>();
        // One shared empty array is assigned to all four sprite lists, so colouring loops over
        // them do nothing.
        flower.flowerColourASprites = flower.flowerColourBSprites = flower.stemColourSprites = flower.flowerGlowSprite = new SpriteRelativeScaler[0];
        TestScene.Centre("RC_Test Blossom", blossom);
        return species;
    }

    static UIButton Button(string name)
    {
        return new GameObject(name).AddComponent<UIButton>();
    }

    static UILabel Label(string name, Transform parent)
    {
        return Child(name, parent).AddComponent<UILabel>();
    }

    [Fact]
    public void ShuEatsAPlantShakesItsSeedIntoTheCellUnderItAndFeedsItWithNitro()
    {
        // The scene reset comes first, because Species registers recycling centres in the scene
        // and clearing them afterwards would lose them.
        FolkTests.ResetScene();
        PlantProperties species = Species();
        WorldInstance earth = FolkTests.World(20f);
        WorldCellStatus under = earth.MyWorldStatus.CellStatus[0];
        // The plant is forced in at full size, which is why the info panel later reads "Growth:
        // 100.0".
        under.ForcePlant(species.guid, 1f);
        // One frame per cell of the world runs before the plant's root object is expected to exist
        // in cell 0.
        Host.Frames(earth.NumCells);
        Assert.NotNull(earth.WorldCells[0].MyPlant);

        FolkControllerHumanInput input = FolkTests.HumanInput();
        new GameObject("UI Camera").AddComponent<UICamera>();
        PlayMakerFSM ui = new GameObject("Green Thumb UI").AddComponent<PlayMakerFSM>();
        ui.Fsm.AddState("Hidden");
        ui.Fsm.AddState("Shown");
        ui.Fsm.AddTransition("Hidden", "Green Thumb Mode Show", "Shown");
        ui.Fsm.AddTransition("Shown", "Green Thumb Mode Hide", "Hidden");
        GameObject eat = Button("Eat Button").gameObject;
        eat.AddComponent<UIButtonEatPlants>();
        GameObject shake = Button("Shake Button").gameObject;
        shake.AddComponent<UIButtonShakeSeeds>();
        GameObject panel = new GameObject("Green Thumb Panel");
        // The panel stays inactive while its fields are filled in, and is activated only once
        // every reference is set. Unity runs the Awake and OnEnable hooks of components added to
        // an inactive object when the object is activated.
        panel.SetActive(false);
        ConfigureGreenThumbMode greenThumb = panel.AddComponent<ConfigureGreenThumbMode>();
        greenThumb.nitroButton = Button("Nitro");
        greenThumb.infoButton = Button("Info");
        greenThumb.blossomsEatButton = Button("Eat Blossoms");
        greenThumb.blossomsGetButton = Button("Get Blossoms");
        greenThumb.plantsEatButton = Button("Eat Plant");
        greenThumb.plantsSeedButton = Button("Seed");
        greenThumb.xButton = Button("X");
        greenThumb.NitroAnchor = new GameObject("Nitro Anchor");
        greenThumb.ShuActionsAnchor = new GameObject("Shu Actions Anchor");
        ConfigureInfoDisplay info = Child("Info", panel.transform).AddComponent<ConfigureInfoDisplay>();
        ConfigurePlantInfoDisplay plantInfo = Child("Plant Info", info.transform).AddComponent<ConfigurePlantInfoDisplay>();
        plantInfo.plantName = Label("Name", plantInfo.transform);
        plantInfo.growth = Label("Growth", plantInfo.transform);
        plantInfo.gas = Label("Gas", plantInfo.transform);
        plantInfo.soil = Label("Soil", plantInfo.transform);
        ConfigureDefaultInfoDisplay soilInfo = Child("Soil Info", info.transform).AddComponent<ConfigureDefaultInfoDisplay>();
        soilInfo.soil = Label("Soil", soilInfo.transform);
        info.plantDisplay = plantInfo.gameObject;
        info.defaultDisplay = soilInfo.gameObject;
        greenThumb.infoDisplay = info;
        ManageNitroMeter meter = Child("Nitro Meter", panel.transform).AddComponent<ManageNitroMeter>();
        meter.fillSprite = Child("Fill", meter.transform).AddComponent<UISprite>();
        meter.fillSprite.transform.localScale = new Vector3(20f, 100f, 1f);
        meter.full = Label("Full", meter.transform);
        meter.empty = Label("Empty", meter.transform);
        panel.SetActive(true);
        Shu shu = NewShu(FolkTests.Above(earth.WorldCells[0], 1.5f));
        // The chain only moves forward one named event at a time, so reaching "OnPlantEaten"
        // proves "OnOpenMouth" came first.
        PlayMakerFSM moods = Moods(shu, "OnOpenMouth", "OnPlantEaten", "OnCloseMouth", "OnShake");
        shu.gameObject.SetActive(true);
        FolkTests.Steer(input, shu);
        Host.Frame();

        // Holding the info button shows the plant panel for the cell under Shu, and letting go
        // hides it again.
        NGUIHost.Press(greenThumb.infoButton.gameObject, true);
        Assert.True(plantInfo.gameObject.activeSelf);
        Assert.Equal("Shu Test Bloom", plantInfo.plantName.text);
        Assert.StartsWith("Growth: 100.0", plantInfo.growth.text);
        NGUIHost.Press(greenThumb.infoButton.gameObject, false);
        Assert.False(plantInfo.gameObject.activeSelf);

        // Holding eat raises the green-thumb UI on the next frame; after a second the plant is
        // gone from the cell, Shu carries its three blossoms as child flowers, and the store holds
        // the plant's 0.2 nitro.
        NGUIHost.Press(eat, true);
        Host.Frame();
        Assert.Equal("Shown", ui.ActiveStateName);
        Host.RunSeconds(1f);
        Assert.Equal(3, shu.NumBlossoms);
        Assert.Equal(3, shu.GetComponentsInChildren<PlantBudFlower>().Length);
        Assert.Equal(0.2f, shu.NitroStored, 4);
        Assert.Equal(Guid.Empty, under.PlantType);
        Assert.Equal("OnPlantEaten", moods.ActiveStateName);
        // The fill sprite started at a height of 100; a value between 0.5 and 20 means the meter
        // redrew for a partial store.
        Assert.InRange(meter.fillSprite.transform.localScale.y, 0.5f, 20f);
        NGUIHost.Press(eat, false);
        Host.Frame();
        Assert.Equal("Hidden", ui.ActiveStateName);

        // With the cell now empty, the same button shows the soil display instead of the plant
        // display.
        NGUIHost.Press(greenThumb.infoButton.gameObject, true);
        Assert.True(soilInfo.gameObject.activeSelf);
        Assert.StartsWith("Soil: ", soilInfo.soil.text);
        NGUIHost.Press(greenThumb.infoButton.gameObject, false);

        // Configuring the panel puts Shu in green-thumb mode. With an empty cell the nitro button
        // is disabled, while seeding and eating blossoms are enabled because Shu holds blossoms.
        panel.SendMessage("Configure");
        Host.Frame();
        Assert.Equal(ShuMode.GreenThumb, shu.CurrentMode);
        Assert.False(greenThumb.nitroButton.isEnabled);
        Assert.True(greenThumb.plantsSeedButton.isEnabled && greenThumb.blossomsEatButton.isEnabled);
        // Seeding costs one blossom (3 to 2) and writes the species back into the cell. The plant
        // object and the enabled nitro button appear only one frame later.
        NGUIHost.Tap(greenThumb.plantsSeedButton.gameObject);
        Host.Frame();
        Assert.Equal(2, shu.NumBlossoms);
        Assert.Equal(species.guid, under.PlantType);
        Assert.Equal("OnShake", moods.ActiveStateName);
        Host.Frame();
        Assert.NotNull(earth.WorldCells[0].MyPlant);
        Assert.True(greenThumb.nitroButton.isEnabled);

        // The cell is up to date, as the world's status manager leaves it once it has caught up.
        under.LastTimeStamp = TimeController.GetTime();
        float scale = under.PlantScale;
        // Half a second of nitro: the store falls from 0.2 by 0.5 × NITRO_BURN_RATE, nitro stops
        // as soon as the button is released, and the plant under Shu grows.
        NGUIHost.Press(greenThumb.nitroButton.gameObject, true);
        Host.RunSeconds(0.5f);
        NGUIHost.Press(greenThumb.nitroButton.gameObject, false);
        Assert.False(shu.NitroActive);
        Assert.Equal(0.2f - 0.5f * Shu.NITRO_BURN_RATE, shu.NitroStored, 2);
        Assert.True(under.PlantScale > scale);

        float nitro = shu.NitroStored;
        // Eating the two remaining blossoms adds 2 × 1.2 / 12 = 0.2 to whatever was left after the
        // nitro burn, and removes every flower from Shu.
        NGUIHost.Click(greenThumb.blossomsEatButton.gameObject);
        Host.RunSeconds(1f);
        Assert.False(shu.HasMoreBlossoms);
        Assert.Equal(nitro + 2 * 1.2f / 12, shu.NitroStored, 4);
        Assert.Empty(shu.GetComponentsInChildren<PlantBudFlower>());

        // "OnShake" is the last state of the mood chain, so the state is still expected to read
        // "OnShake" after the shake button is tapped.
        NGUIHost.Tap(shake);
        Host.Frame();
        Assert.Equal("OnShake", moods.ActiveStateName);
        // The close button leaves green-thumb mode and returns Shu to rolling.
        NGUIHost.Click(greenThumb.xButton.gameObject);
        Assert.Equal(ShuMode.RollBounce, shu.CurrentMode);

        PlantRoot dead = earth.WorldCells[0].MyPlant;
        // The plant is marked dead at full scale; on the next frame the root starts dying, and
        // within 3.5 seconds the cell holds a different root object.
        under.PlantScale = 1f;
        under.PlantDead = true;
        Host.Frame();
        Assert.True(dead.IsDying);
        Host.RunSeconds(3.5f);
        Assert.NotSame(dead, earth.WorldCells[0].MyPlant);
        int seeded = 0;
        // Counts the four cells from −2 to 1. WrapCellIndex maps the negative indices to the end
        // of the ring, so the count covers cell 0, one neighbour on one side and two on the other.
        for (int i = -2; i < 2; i++)
        {
            if (earth.MyWorldStatus.CellStatus[earth.WrapCellIndex(i)].PlantType == species.guid) seeded++;
        }
        // The dead plant's seed is expected in one or two of those four cells, not in none and not
        // in all of them.
        Assert.InRange(seeded, 1, 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void APlantLetGoMidEatGoesBackHomeEvenIfEatIsPressedAgainOnItsWay()
    {
        FolkTests.ResetScene();
        PlantProperties species = Species();
        WorldInstance earth = FolkTests.World(20f);
        earth.MyWorldStatus.CellStatus[0].ForcePlant(species.guid, 1f);
        Host.Frames(earth.NumCells);
        PlantRoot plant = earth.WorldCells[0].MyPlant;
        Vector3 home = plant.transform.position;
        FolkControllerHumanInput input = FolkTests.HumanInput();
        Shu shu = NewShu(FolkTests.Above(earth.WorldCells[0], 1.5f));
        shu.gameObject.SetActive(true);
        FolkTests.Steer(input, shu);
        Host.Frame();

        // The first press is held for 0.3 seconds and then let go mid-eat. The second press lasts
        // a single frame while the plant is on its way back; a second later the plant must be
        // within 0.001 of where it started.
        Host.ButtonDown("Eat");
        Host.RunSeconds(0.3f);
        Host.ButtonUp("Eat");
        Host.Frame();
        Host.ButtonDown("Eat");
        Host.Frame();
        Host.ButtonUp("Eat");
        Host.RunSeconds(1f);
        Assert.True((plant.transform.position - home).magnitude < 1e-3f, plant.transform.position + " " + home);
    }

    // Shu's body as its prefab holds it: coloured renderer and sprites, eyes, a fly spike, quills on the ball and
    // on the tail (a body beside the ball, pushed off and waggled), the tail line, all hung on the given Shu.
    static ShuBody Body(Shu shu)
    {
        Transform t = shu.transform;
        ShuBody body = Child("Body", t).AddComponent<ShuBody>();
        body.mainBodyColourRenderer = new Renderer[] { Child("Ball", t).AddComponent<MeshRenderer>() };
        body.mainBodyColourRenderer[0].sharedMaterial = Host.NewMaterial("Shu Skin");
        body.mainBodyColourSprites = new[] { Child("Back", t).AddComponent<tk2dSprite>() };
        body.secondaryBodyColourSprites = new[] { Child("Belly", t).AddComponent<tk2dSprite>() };
        body.freckleColourSprites = new[] { Child("Freckles", t).AddComponent<tk2dSprite>() };
        body.eyes = new[] { Animator(t, "Eyes Blink", "Eyes Hide") };
        // The chained assignment shares one empty array among the glints, mouth, freckles and
        // spikes.
        body.eyeGlints = body.mouth = body.freckles = body.spikes = new tk2dSpriteAnimator[0];
        body.flySpikes = new[] { Child("Fly Spike", t).AddComponent<tk2dSprite>() };
        // The fly spike starts hidden; flight mode and FlySpikeActivate are expected to show it,
        // and leaving flight to hide it.
        body.flySpikes[0].gameObject.SetActive(false);
        body.quillInstance = Quills(t, out body.quillDispersal);
        GameObject tail = new GameObject("Tail");
        // The tail is a separate root object placed 3 units to Shu's left, not a child, so it
        // moves under its own rigidbody; the body test expects it to be pushed further left.
        tail.transform.position = shu.transform.position + new Vector3(-3f, 0f, 0f);
        body.tailRB = tail.AddComponent<Rigidbody>();
        body.tailRB.useGravity = false;
        tail.AddComponent<WaggleTail>().tailEnd = tail.AddComponent<CustoGravObject>();
        TailPushFromBody push = tail.AddComponent<TailPushFromBody>();
        push.shuBody = shu;
        push.tailRB = body.tailRB;
        body.tailQuillInstance = Quills(tail.transform, out body.tailQuillDispersal);
        body.mainQuillManager = body.quillInstance.gameObject.AddComponent<QuillManager>();
        body.tailQuillManager = body.tailQuillInstance.gameObject.AddComponent<QuillManager>();
        body.tailRenderer = Child("Tail Line", t).AddComponent<ShuTailRenderer>();
        // The anchor is the renderer's own object, which Child put at Shu's position; the body
        // test checks that the drawn line starts there.
        body.tailRenderer.tailAnchor = body.tailRenderer.gameObject;
        body.tailRenderer.tail1 = Child("Tail Mid", t);
        body.tailRenderer.tail1.transform.position = shu.transform.position + new Vector3(-1.5f, 0.5f, 0f);
        // The tail line runs from the anchor through the midpoint 1.5 left and 0.5 up to the free
        // tail body, which is where the line is expected to end.
        body.tailRenderer.tail2 = tail;
        body.tailRenderer.tailMaterial = Host.NewMaterial("Tail");
        shu.myBody = body;
        return body;
    }

    // The physics engine's part while Shu lies on the world: the collider of the cell under it touches it.
    static void OnGround(Shu shu, WorldInstance world, float seconds)
    {
        // The loop runs one frame per frame time in the span. Subtracting 1e-4 keeps a rounding
        // error from adding a frame: at a frame time of 0.02 s, 0.1 / 0.02 may come out as
        // 5.0000001, which would give 6 frames instead of 5.
        for (int i = 0; i < Mathf.CeilToInt(seconds / Host.FrameTime - 1e-4f); i++)
        {
            // The contact comes from the cell Shu last touched, so the ground follows Shu as it
            // rolls from cell to cell.
            Host.Collide("Stay", shu.gameObject, world.WorldCells[shu.LastCellIndexOnWorld].collisionObj);
            Host.Frame();
        }
    }

    /// <summary>
    /// Builds a linear FSM from "Start": each event in the chain moves only from the state before
    /// it into a state of the same name. With ("OnCollision", "OnCharge"), OnCharge has no effect
    /// until OnCollision has fired, so ActiveStateName shows how far the sequence got.
    /// </summary>
    static PlayMakerFSM Moods(Folk folk, params string[] chain)
    {
        PlayMakerFSM fsm = folk.gameObject.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Start");
        string from = "Start";
        foreach (string e in chain)
        {
            fsm.Fsm.AddState(e);
            fsm.Fsm.AddTransition(from, e, e);
            from = e;
        }
        // The FSM is added to the folk's stateMachines list as well as attached as a component.
        folk.stateMachines.Add(fsm);
        return fsm;
    }

    [Fact]
    public void ShuOnAWorldRollsChargesAndJumpsUnderHumanInput()
    {
        FolkTests.ResetScene();
        WorldInstance earth = FolkTests.World(20f);
        FolkControllerHumanInput input = FolkTests.HumanInput();
        Shu shu = NewShu(FolkTests.Above(earth.WorldCells[0], 1.5f));
        shu.touchGroundEffect = Child("Dust", shu.transform).AddComponent<ParticleSystem>();
        Host.SetParticleTiming(shu.touchGroundEffect, 0.2f, false, 0.2f, false);
        PlayMakerFSM moods = Moods(shu, "OnCollision", "OnCharge", "OnChargeRelease", "OnJump");
        PlayMakerFSM weight = shu.gameObject.AddComponent<PlayMakerFSM>();
        weight.Fsm.AddState("Floaty");
        // Entering "Heavy" sets the gravity multiplier to 2, which is why the jump later leaves it
        // at 2 × GravMultLarge.
        weight.Fsm.AddState("Heavy", new HutongGames.PlayMaker.Actions.ChangeGravMultiplier { newMultiplier = new FsmFloat { Value = 2f } });
        weight.Fsm.AddTransition("Floaty", "OnJump", "Heavy");
        shu.stateMachines.Add(weight);
        shu.gameObject.AddComponent<ShuChangeForms>();
        shu.gameObject.AddComponent<BoxCollider>();
        shu.gameObject.SetActive(true);
        FolkTests.Steer(input, shu);
        Host.Frame();
        Assert.False(shu.touchGroundEffect.isPlaying);

        // The first contact marks the collision as terrain and starts the dust; after a tenth of a
        // second on the ground Shu is frozen, with the bounciness it has when large.
        Host.Collide("Enter", shu.gameObject, earth.WorldCells[0].collisionObj);
        Assert.Equal(CollisionType.Terrain, shu.LastCollisionType);
        Assert.True(shu.touchGroundEffect.isPlaying);
        OnGround(shu, earth, 0.1f);
        Assert.True(shu.IsFrozen);
        Assert.Equal(shu.Properties.BouncinessWhenLarge, shu.collider.material.bounciness);

        // A full right input unfreezes Shu, drives it along the planet's surface at more than 1
        // unit per second, and spins it with negative z angular velocity.
        Host.SetAxis("Horizontal", 1f);
        OnGround(shu, earth, 0.5f);
        Assert.False(shu.IsFrozen);
        Assert.True(Vector3.Dot(shu.rigidbody.velocity, shu.LastPlanetTangent) > 1f);
        Assert.True(shu.rigidbody.angularVelocity.z < 0f);

        Host.SetAxis("Horizontal", 0f);
        Host.ButtonDown("Fire1");
        // Holding fire for 0.75 seconds squeezes Shu to a size between 2.2 and 2.3. After the jump
        // it returns to 3.
        OnGround(shu, earth, 0.75f);
        Assert.InRange(shu.LastSize, 2.2f, 2.3f);
        Assert.Equal("OnCharge", moods.ActiveStateName);
        // Array.Find returns the first cell between 12 and 20 units away, or null if there is
        // none, in which case the next line throws.
        WorldCell far = Array.Find(earth.WorldCells, c => (c.RootPosition - shu.transform.position).magnitude > 12f && (c.RootPosition - shu.transform.position).magnitude < 20f);
        float dry = far.MyCellStatus.Moisture;
        Host.ButtonUp("Fire1");
        OnGround(shu, earth, 0.05f);

        Assert.Equal("OnJump", moods.ActiveStateName);
        // The expected speed along the collision normal is 16 + 0.5 × 22 = 27, the form matching
        // the editor defaults seen below, a minimum of 16 and a maximum of 22. Precision 0 makes
        // xUnit round both values to whole numbers before comparing.
        Assert.Equal(16f + 0.5f * 22f, Vector3.Dot(shu.rigidbody.velocity, shu.LastCollisionNormal), 0);
        float rising = Vector3.Dot(shu.rigidbody.velocity, shu.LastUpVector);
        Host.Frames(10);
        // The jump wets a cell 12 to 20 units away within ten frames.
        Assert.True(far.MyCellStatus.Moisture > dry);
        Assert.Equal(2f * shu.Properties.GravMultLarge, shu.GetComponent<CustoGravObject>().gravMultiplier);
        // Over those ten frames the upward speed falls by more than 3, as gravity pulls Shu down.
        Assert.True(Vector3.Dot(shu.rigidbody.velocity, shu.LastUpVector) < rising - 3f);
        Assert.Equal(3f, shu.LastSize);
        Assert.Equal(JumpState.NotJumping, shu.MyJumpState);

        // Two touches beginning 50 pixels apart in the same frame switch Shu to its box collider
        // and turn off the sphere.
        Host.SetTouch(0, Vector2.zero, Vector2.zero, TouchPhase.Began);
        Host.SetTouch(1, new Vector2(50f, 0f), Vector2.zero, TouchPhase.Began);
        Host.Frame();
        Assert.True(shu.GetComponent<BoxCollider>().enabled);
        Assert.False(shu.GetComponent<SphereCollider>().enabled);
    }

    [Fact]
    public void ShuJumpsOnlyFromTheGroundOrOnTouchingItJustAfterTheRelease()
    {
        FolkTests.ResetScene();
        WorldInstance earth = FolkTests.World(20f);
        FolkControllerHumanInput input = FolkTests.HumanInput();
        // Shu starts 4 units up, so the first charge is released in the air.
        Shu shu = NewShu(FolkTests.Above(earth.WorldCells[0], 4f));
        shu.gameObject.SetActive(true);
        FolkTests.Steer(input, shu);
        Host.Frame();

        // A charge released in the air gives no jump, and a landing 0.3 seconds after the release
        // gives none either.
        Host.ButtonDown("Fire1");
        Host.RunSeconds(0.3f);
        Host.ButtonUp("Fire1");
        Host.RunSeconds(0.3f);
        Assert.True(Vector3.Dot(shu.rigidbody.velocity, shu.LastUpVector) <= 0f);
        Assert.Equal(JumpState.NotJumping, shu.MyJumpState);
        Host.Collide("Enter", shu.gameObject, earth.WorldCells[0].collisionObj);
        Host.RunSeconds(0.3f);
        Assert.True(Vector3.Dot(shu.rigidbody.velocity, shu.LastUpVector) <= 0f);

        // With the debug flag on, a landing within three frames of the release still jumps. It
        // logs the jump as early, pauses time and opens a JumpDebugger.
        shu.showJumpDebug = true;
        Host.ButtonDown("Fire1");
        Host.RunSeconds(0.3f);
        Host.ButtonUp("Fire1");
        Host.Frames(3);
        Assert.Equal(JumpState.LookingToJump, shu.MyJumpState);
        Host.Collide("Enter", shu.gameObject, earth.WorldCells[0].collisionObj);
        Host.Frames(3);

        Assert.True(Vector3.Dot(shu.rigidbody.velocity, shu.LastUpVector) > 16f);
        Assert.Contains(Host.Log, l => l.StartsWith("Jump (") && l.Contains(", early)"));
        Assert.Equal(0f, Time.timeScale);
        JumpDebugger debugger = UnityEngine.Object.FindObjectOfType<JumpDebugger>();
        Assert.NotNull(debugger);
        Host.KeyDown(KeyCode.R);
        Host.Frame();
        Host.KeyUp(KeyCode.R);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        // Unity's overloaded == reports a destroyed object as null, so this detects the debugger
        // being destroyed by the R key; Assert.Null would not see it.
        Assert.True(debugger == null);
    }

    [Fact]
    public void PropertiesComeFromTheirXmlFileOrDefaultsWhenItIsMissingAndFlightSwapsThem()
    {
        FolkTests.ResetScene();
        // The two shipped files differ in vertical push: 9 in flight and 0 on the ground.
        Assert.Equal(9f, ShuProperties.Load("Shu AirShip").MaxUpDownPush);
        Assert.Equal(0f, ShuProperties.Load("Shu").MaxUpDownPush);
        // A missing file logs a warning naming the asset and falls back to the default values.
        ShuProperties missing = ShuProperties.Load("No Such Shu");
        Assert.Contains("Warning: The asset Shu Properties/'No Such Shu' was not found or could not be loaded.", Host.Log);
        Assert.Equal(ShuProperties.Default().MaxJumpVelocity, missing.MaxJumpVelocity);

        WorldInstance earth = FolkTests.World(20f);
        FolkControllerHumanInput input = FolkTests.HumanInput();
        Shu shu = NewShu(FolkTests.Above(earth.WorldCells[0], 4f));
        ShuBody body = Body(shu);
        shu.gameObject.SetActive(true);
        FolkTests.Steer(input, shu);
        Host.Frame();
        // A single-frame PewPew press switches Shu to flight; half a second of Vertical then lifts
        // it at 3 to 4.5 units per second.
        Host.ButtonDown("PewPew");
        Host.Frame();
        Host.ButtonUp("PewPew");
        // The device held at 45 degrees reads as level, so the Vertical key alone steers.
        Host.Acceleration = new Vector3(0f, -0.7071f, -0.7071f);
        Host.SetAxis("Vertical", 1f);
        Host.RunSeconds(0.5f);

        Assert.Equal(ShuMode.AirShip, shu.CurrentMode);
        Assert.Equal(9f, shu.Properties.MaxUpDownPush);
        Assert.True(body.flySpikes[0].gameObject.activeSelf);
        Assert.InRange(Vector3.Dot(shu.rigidbody.velocity, shu.LastUpVector), 3f, 4.5f);

        // Once propertyFile names the flight file, leaving flight keeps that name and the push of
        // 9, while the fly spike is hidden again.
        shu.ChangeProperties("Shu AirShip");
        Host.ButtonDown("PewPew");
        Host.Frame();
        Assert.Equal(ShuMode.RollBounce, shu.CurrentMode);
        Assert.Equal("Shu AirShip", shu.propertyFile);
        Assert.Equal(9f, shu.Properties.MaxUpDownPush);
        Assert.False(body.flySpikes[0].gameObject.activeSelf);
    }

    [Fact]
    public void BodyTakesShusColoursBuildsItsQuillsAndDrawsTheTail()
    {
        FolkTests.ResetScene();
        // A tagged main camera is placed in the scene for the body's tail line.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        Shu shu = NewShu(new Vector3(0f, 10f, 0f));
        ShuBody body = Body(shu);
        WaggleTail waggle = body.tailRB.GetComponent<WaggleTail>();
        GameObject tail = body.tailRB.gameObject;
        shu.gameObject.SetActive(true);
        // A spin is given so the quill material's twist value is expected to be non-zero after
        // half a second.
        shu.rigidbody.angularVelocity = new Vector3(0f, 0f, 3f);

        Host.RunSeconds(0.5f);

        ShuProperties p = shu.Properties;
        // The skin material is checked under the shader property "_Colour", spelled as the body
        // writes it.
        Assert.Equal(p.MainBodyColour, body.mainBodyColourRenderer[0].sharedMaterial.GetColor("_Colour"));
        Assert.Equal(p.MainBodyColour, body.mainBodyColourSprites[0].color);
        Assert.Equal(p.SecondaryBodyColour, body.secondaryBodyColourSprites[0].color);
        Assert.Equal(p.FreckleColour, body.freckleColourSprites[0].color);
        Mesh quills = body.quillInstance.InstanceGameObject.GetComponent<MeshFilter>().sharedMesh;
        MeshMaker one = body.quillDispersal.quillSource.CreateMeshMaker();
        one.PrepMeshData();
        Assert.Equal(12 * one.Vertices.Length, quills.vertices.Length);
        Assert.Equal(12 * one.Triangles.Length, quills.triangles.Length);
        // Every vertex colour of the merged quills is one of three body colours: main, tertiary or
        // freckle.
        Assert.All(quills.colors, c => Assert.Contains(c, new[] { p.MainBodyColour, p.TertiaryBodyColour, p.FreckleColour }));
        Assert.NotEqual(0f, Host.MaterialFloat(body.quillInstance.InstanceRenderer.material, "_TwistBase"));
        Assert.True(body.tailRB.velocity.x < 0f);
        Assert.NotEqual(1f, waggle.tailEnd.gravMultiplier);
        // The line the renderer draws (the game keeps it to itself).
        Vectrosity.VectorLine line = (Vectrosity.VectorLine)typeof(ShuTailRenderer).GetField("theTail", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(body.tailRenderer);
        // The first and last points of the drawn line must sit on the anchor and on the free tail
        // body, within 1e-4.
        Assert.True((tail.transform.position - line.points3[line.points3.Length - 1]).magnitude < 1e-4f);
        Assert.True((body.tailRenderer.transform.position - line.points3[0]).magnitude < 1e-4f);

        body.Blink();
        Assert.True(body.eyes[0].IsPlaying("Eyes Blink"));
        body.FlySpikeActivate();
        Assert.True(body.flySpikes[0].gameObject.activeSelf);
        Assert.Equal("Shu Bits_2. Spike 00", body.flySpikes[0].spriteName);
    }

    /// <summary>
    /// Key down and key up fall in separate frames, so the editors see both a press and a release
    /// of Tab.
    /// </summary>
    static void Tab()
    {
        Host.KeyDown(KeyCode.Tab);
        Host.Frame();
        Host.KeyUp(KeyCode.Tab);
        Host.Frame();
    }

    [Fact]
    public void EditorsToggleWithTabAndSaveTheValuesTheyLoadBack()
    {
        FolkTests.ResetScene();
        // The editor runs in the project folder, where Assets lies (here: beside the program).
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        string saved = Path.Combine("Assets", "Resources", "Shu Properties", "Tuning Test.xml");
        // File.Delete does nothing if the file is absent; deleting first makes the load below miss
        // and log the warning.
        File.Delete(saved);
        Shu shu = NewShu(Vector3.zero);
        shu.propertyFile = "Tuning Test";
        ShuPropertyEditor editor = shu.gameObject.AddComponent<ShuPropertyEditor>();
        shu.gameObject.SetActive(true);
        Host.Frame();
        Assert.Contains("Warning: The asset Shu Properties/'Tuning Test' was not found or could not be loaded.", Host.Log);

        shu.Properties.MaxJumpVelocity = 30f;
        // Save is ignored while the editor is hidden, so no file is written until Tab shows it.
        Host.ClickGUIButton("Save");
        Assert.False(File.Exists(saved));
        Tab();
        Assert.True(editor.editorEnabled);
        // Save writes 30; Defaults brings back 22; Reset reloads the saved 30 from the file.
        Host.ClickGUIButton("Save");
        Host.ClickGUIButton("Defaults");
        Assert.Equal(22f, shu.Properties.MaxJumpVelocity);
        Host.ClickGUIButton("Reset");
        Assert.Equal(30f, shu.Properties.MaxJumpVelocity);
        Tab();
        Assert.False(editor.editorEnabled);
        File.Delete(saved);

        FolkTests.ResetScene();
        // The TouchSqueet file sits in the current directory and its properties are static, so
        // both are cleared around the test.
        File.Delete("TouchSqueetProperties.xml");
        TouchSqueetEditor squeetEditor = new GameObject("Squeet Editor").AddComponent<TouchSqueetEditor>();
        TouchSqueet.Properties.MinJumpVelocity = 12f;
        Host.Frame();
        Tab();
        Host.ClickGUIButton("Save");
        Host.ClickGUIButton("Defaults");
        Assert.Equal(16f, TouchSqueet.Properties.MinJumpVelocity);
        Host.ClickGUIButton("Reset");
        Assert.Equal(12f, TouchSqueet.Properties.MinJumpVelocity);
        File.Delete("TouchSqueetProperties.xml");
        // Loading with no file returns the default minimum of 16, putting the static back for
        // other tests.
        TouchSqueet.Properties = TouchSqueetProperties.Load();
        Assert.Equal(16f, TouchSqueet.Properties.MinJumpVelocity);
    }

    [Fact]
    public void TouchSqueetRollsWithTheArrowsAndJumpsWhenTheChargeIsReleasedOnTheGround()
    {
        FolkTests.ResetScene();
        // TouchSqueet.Properties is static and survives ResetScene, so the defaults are set again
        // before each run.
        TouchSqueet.Properties = TouchSqueetProperties.Default();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 1f);
        GameObject ball = new GameObject("Squeet");
        // The ball starts 2 units above a flat box and has no gravity, so only the test's own
        // contacts put it on the ground.
        ball.transform.position = new Vector3(0f, 2f, 0f);
        ball.AddComponent<Rigidbody>().useGravity = false;
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<TouchSqueet>();

        Host.KeyDown(KeyCode.RightArrow);
        Host.RunSeconds(0.5f);
        Host.KeyUp(KeyCode.RightArrow);
        Assert.True(ball.rigidbody.velocity.x > 1f);
        Assert.True(ball.rigidbody.angularVelocity.z < 0f);

        // A 0.75-second hold scales the ball to 2.2 to 2.3, and the log records that hold as a
        // charge of 0.5, giving 16 + 0.5 × 22 = 27 upward on release.
        Host.KeyDown(KeyCode.Space);
        Host.RunSeconds(0.75f);
        Assert.InRange(ball.transform.localScale.x, 2.2f, 2.3f);
        Host.KeyUp(KeyCode.Space);
        Host.Collide("Stay", ball, ground);
        Host.Frames(3);

        Assert.Equal(16f + 0.5f * 22f, ball.rigidbody.velocity.y, 0);
        Assert.Contains(Host.Log, l => l.StartsWith("Jump: norm (0.0, 1.0, 0.0), charge 0.5"));

        // A tap pressed and let go within one frame releases no charge; holding charges again after it.
        Host.RunSeconds(0.5f);
        // Down and up in the same frame release no charge; the next 0.75-second hold must reach
        // the same 2.2 to 2.3 scale as before.
        Host.KeyDown(KeyCode.Space);
        Host.KeyUp(KeyCode.Space);
        Host.Frame();
        Host.KeyDown(KeyCode.Space);
        Host.RunSeconds(0.75f);
        Assert.InRange(ball.transform.localScale.x, 2.2f, 2.3f);
    }

    // The long-tail Shu as its scene holds it, left inactive: the main camera in a rig, the long tail with its fill
    // and the short one, found by name; its animation prefab; its properties from "Shu Properties/Shu".
    static ShuLongTail LongTailShu(Vector3 position, Vector3 cameraPosition, out Camera camera)
    {
        // A fixed 800 by 600 screen gives the mouse positions from WorldToScreenPoint fixed pixel
        // values.
        Host.SetScreen(800, 600);
        // The camera is a child of a rig, so a follower can move the rig while the camera keeps
        // its own local offset.
        camera = Child("Main Camera", new GameObject("Camera Rig").transform).AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.position = cameraPosition;
        // "Tail Long" and "Tail Short" are found later by name, and the long tail's "Fill
        // Controller" child by Find.
        Child("Fill Controller", new GameObject("Tail Long").transform);
        new GameObject("Tail Short");
        ShuLongTail shu = FolkTests.NewFolk<ShuLongTail>("Shu Folk", position);
        shu.tag = "Player";
        shu.propertyFile = "Shu";
        shu.animationPrefab = Host.NewPrefab("Shu Animation").AddComponent<Animation>();
        return shu;
    }

    [Fact]
    public void LongTailShuDragsItsTailToTheMouseAndLeapsAlongItOnRelease()
    {
        FolkTests.ResetScene();
        new GameObject("Planet").AddComponent<PlanetInstance>();
        Camera camera;
        ShuLongTail shu = LongTailShu(new Vector3(0f, 5f, 0f), new Vector3(0f, 5f, -20f), out camera);
        GameObject rig = camera.transform.parent.gameObject;
        GameObject tailLong = GameObject.Find("Tail Long");
        GameObject tailShort = GameObject.Find("Tail Short");
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 1f);
        PlayMakerFSM looks = shu.gameObject.AddComponent<PlayMakerFSM>();
        // The "Animator" variable is expected to be filled with the animation prefab's instance,
        // which becomes Shu's first child.
        looks.FsmVariables.Add(new FsmGameObject { Name = "Animator" });
        looks.Fsm.AddState("Idle");
        looks.Fsm.AddState("Leaping");
        looks.Fsm.AddTransition("Idle", "OnJump", "Leaping");
        shu.stateMachines.Add(looks);
        ShuTailRendererLong tailLine = new GameObject("Tail Line").AddComponent<ShuTailRendererLong>();
        tailLine.tailAnchor = shu.gameObject;
        tailLine.tail1 = tailLine.tail2 = tailLine.tail3 = tailLine.tailEnd = tailLong;
        shu.gameObject.SetActive(true);
        Host.Frame();
        Assert.False(tailLong.activeSelf);
        Assert.Equal("Shu Animation(Clone)", shu.transform.GetChild(0).name);
        Assert.Same(shu.transform.GetChild(0).gameObject, looks.FsmVariables.GetFsmGameObject("Animator").Value);

        // Shu is at (0, 5, 0) and the mouse at (−4, 2, 0). The dragged tail ends at the mouse, 5
        // units away (√(16 + 9)), which is the expected fill scale.
        Host.MousePosition = camera.WorldToScreenPoint(new Vector3(-4f, 2f, 0f));
        shu.Control_Charge = true;
        Host.RunSeconds(0.75f);
        Assert.True(tailLong.activeSelf);
        Assert.False(tailShort.activeSelf);
        Assert.True((tailLong.transform.position - new Vector3(-4f, 2f, 0f)).magnitude < 0.01f);
        Assert.Equal(5f, tailLong.transform.Find("Fill Controller").localScale.y, 2);
        // The line the tail renderer draws (the game keeps it to itself): from Shu to the dragged tail.
        Vectrosity.VectorLine line = (Vectrosity.VectorLine)typeof(ShuTailRendererLong).GetField("theTail", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tailLine);
        Assert.True((line.points3[0] - shu.transform.position).magnitude < 1e-4f);
        Assert.True((line.points3[line.points3.Length - 1] - tailLong.transform.position).magnitude < 1e-4f);

        shu.Control_Charge = false;
        Host.Collide("Stay", shu.gameObject, ground);
        Host.Frames(3);

        // On release the short tail returns and Shu leaps opposite the drag, toward (4, 3, 0), at
        // 27 units per second.
        Assert.True(tailShort.activeSelf);
        Assert.Equal("Leaping", looks.ActiveStateName);
        Vector3 leap = shu.rigidbody.velocity;
        Assert.True(Vector3.Angle(leap, new Vector3(4f, 3f, 0f)) < 1f);
        Assert.Equal(16f + 0.5f * 22f, leap.magnitude, 0);

        ShuLongTailCameraPers follow = rig.AddComponent<ShuLongTailCameraPers>();
        follow.characterCamera = camera;
        Host.RunSeconds(0.5f);
        // The follower narrows the view to 20 degrees, lifts the rig above Shu and sets the
        // camera's z between −25 and −20.5.
        Assert.Equal(20f, camera.fieldOfView);
        Assert.True(rig.transform.position.y > shu.transform.position.y);
        Assert.InRange(camera.transform.position.z, -25f, -20.5f);

        ShuTailSnap snap = tailShort.AddComponent<ShuTailSnap>();
        tailShort.AddComponent<SphereCollider>();
        Host.Frame();
        // The spring on the short tail is 8 while pulled and 200 right after release, with the
        // collider off; after 1.1 seconds it settles to 2.
        tailShort.SendMessage("Pull");
        Assert.Equal(8f, snap.GetComponent<SpringJoint>().spring);
        tailShort.SendMessage("Release");
        Assert.Equal(200f, snap.GetComponent<SpringJoint>().spring);
        Assert.False(tailShort.GetComponent<Collider>().enabled);
        Host.RunSeconds(1.1f);
        Assert.Equal(2f, snap.GetComponent<SpringJoint>().spring);
    }

    // The long-tail Shu above a world of radius 20, with contacts detected.
    static ShuLongTail LongTailShuOnAWorld(out Camera camera)
    {
        FolkTests.ResetScene();
        // Contacts are detected by the host here, so these tests touch the ground with no
        // hand-made collision calls.
        Host.DetectContacts = true;
        WorldInstance earth = FolkTests.World(20f);
        ShuLongTail shu = LongTailShu(FolkTests.Above(earth.WorldCells[0], 1f), new Vector3(0f, 25f, -30f), out camera);
        shu.gameObject.SetActive(true);
        return shu;
    }

    [Fact]
    public void LongTailShuOnAWorldLeapsAtEachReleaseWithNoDirectionHeld()
    {
        Camera camera;
        ShuLongTail shu = LongTailShuOnAWorld(out camera);

        for (int leap = 0; leap < 2; leap++)
        {
            // Four seconds of rest must freeze Shu before each leap; the tail is then dragged 3
            // units straight down along Shu's up vector.
            Host.RunSeconds(4f);
            Assert.True(shu.IsFrozen, "rest " + leap + ": " + shu.rigidbody.velocity);
            // The tail dragged below Shu for half a charge, then let go on the ground.
            Host.MousePosition = camera.WorldToScreenPoint(shu.transform.position - 3f * shu.LastUpVector);
            shu.Control_Charge = true;
            Host.RunSeconds(0.75f);
            shu.Control_Charge = false;
            Host.Frames(2);
            // With no sideways drag, each release leaps mainly upward at over 15 units per second,
            // both times.
            Assert.True(Vector3.Dot(shu.rigidbody.velocity, shu.LastUpVector) > 15f, "leap " + leap + ": " + shu.rigidbody.velocity);
        }
        Assert.Equal(JumpState.NotJumping, shu.MyJumpState);
    }

    [Fact]
    public void LongTailShuFreezesAtRestAgainAfterAChargeReleasedInTheAir()
    {
        Camera camera;
        ShuLongTail shu = LongTailShuOnAWorld(out camera);
        Host.RunSeconds(4f);
        Assert.True(shu.IsFrozen);

        // Charged, lifted high and let go there: the jump window lapses before Shu lands.
        Host.MousePosition = camera.WorldToScreenPoint(shu.transform.position - 3f * shu.LastUpVector);
        shu.Control_Charge = true;
        Host.RunSeconds(0.25f);
        // Lifting Shu 30 units up in the middle of the charge makes the release happen in the air;
        // eight seconds later Shu must have landed and frozen again.
        shu.transform.position += 30f * shu.LastUpVector;
        Host.RunSeconds(0.5f);
        shu.Control_Charge = false;
        Host.RunSeconds(8f);
        Assert.True(shu.IsFrozen, shu.MyJumpState + " " + shu.rigidbody.velocity);
    }
}
