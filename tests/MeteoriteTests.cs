/*
 * Builds meteorite scenes in code and drives them with Host's frames, collisions and triggers and
 * with the TimeController's game clock. The tests cover a timed landing that plants and waters
 * cells, a summoned meteorite's delay, where a streak starts on screen, an unknown plant, and a
 * power's grant and removal. The builders lay out FSMs whose transitions are raised by the
 * components and whose states call back into those components by SendMessage. Tests that change
 * the time rate put it back to 288 at the end.
 */
using System;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// Meteorites and the powers and effects they bring.
public class MeteoriteTests
{
    // A meteorite whose spawner counts down in game time; its FSM lands it when the crash effect plays.
    static MeteoritePlanter Meteorite(string plantName, MeteoriteLanded rock)
    {
        GameObject go = new GameObject("Meteorite");
        go.SetActive(false);
        MeteoritePlanter planter = go.AddComponent<MeteoritePlanter>();
        planter.landPlants = new[] { plantName };
        planter.mLanded = rock;
        MeteoriteSpawner spawner = go.AddComponent<MeteoriteSpawner>();
        // Equal minimum and maximum fix the crash time at one game hour after start.
        spawner.simHoursToCrashMin = spawner.simHoursToCrashMax = 1;
        spawner.planter = planter;
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Waiting");
        // Play Meteorite Crash Effect, raised when the meteorite falls due, moves the FSM to Land,
        // whose action lands the meteorite through the planter. FINISHED returns it to Waiting.
        fsm.Fsm.AddState("Land", new MeteoriteLandNow { planter = planter });
        fsm.Fsm.AddTransition("Waiting", "Play Meteorite Crash Effect", "Land");
        fsm.Fsm.AddTransition("Land", "FINISHED", "Waiting");
        go.SetActive(true);
        return planter;
    }

    [Fact]
    public void MeteoriteDueAfterItsGameTimeDelayLandsAndPlantsAroundItsCell()
    {
        Host.Reset();
        EventTestScene.Clear();
        PlantProperties moss = EventTestScene.Species("Test Meteor Moss");
        WorldInstance world = EventTestScene.World();
        Shu shu = EventTestScene.Shu(new Vector3(0f, 40f, 0f));
        MeteoriteLanded rock = new GameObject("Meteorite Rock").AddComponent<MeteoriteLanded>();
        rock.simHoursToSink = 0.5f;
        rock.sinkDepth = 3;
        Meteorite("Test Meteor Moss", rock);
        // At this rate the one-hour delay falls due after about one second. The checks at 0.95 and
        // 1.05 seconds bracket it.
        TimeController.SetTimeRate(3600);

        Host.RunSeconds(0.95f);
        Assert.False(rock.gameObject.activeSelf);
        Assert.DoesNotContain(world.MyWorldStatus.CellStatus, c => c.SeedType != Guid.Empty);
        Host.RunSeconds(0.1f);
        int landed = world.IdentifyCellByPosition(rock.transform.position);
        int away = world.MyWorldStatus.DiffBetweenCells(shu.LastCellIndexOnWorld, landed);
        Assert.True(rock.gameObject.activeSelf);
        // The landing cell lies between a quarter and a half of the world's cells away from Shu's
        // cell.
        Assert.InRange(away, world.NumCells / 4, world.NumCells / 2);
        // The cell before and after the landing cell are wrapped, so the check holds when the
        // meteorite lands at either end of the cell list.
        foreach (int cell in new[] { landed - 1, landed, landed + 1 })
        {
            Assert.True(EventTestScene.Holds(world, world.WrapCellIndex(cell), moss));
            Assert.Equal(1f, world.MyWorldStatus.CellStatus[world.WrapCellIndex(cell)].Moisture);
        }
        Host.RunSeconds(0.2f);
        // Part-way through its half game hour of sinking, the rock's scale has shrunk to about a
        // half. Once the rest of the time has passed, the rock is inactive.
        Assert.InRange(rock.transform.localScale.x, 0.4f, 0.6f);
        Host.RunSeconds(0.4f);
        Assert.False(rock.gameObject.activeSelf);
        TimeController.SetTimeRate(288);
    }

    [Fact]
    public void SummonedMeteoriteWaitsForItsDueTimeThenPlantsBesideItsTarget()
    {
        Host.Reset();
        EventTestScene.Clear();
        PlantProperties moss = EventTestScene.Species("Test Meteor Moss");
        WorldInstance world = EventTestScene.World();
        // Two frames let the world and events start before the clock is set.
        Host.Frames(2);
        TimeController.SetTimeRate(1);
        TimeController.SetCurrentTime(new DateTime(2014, 5, 1, 9, 0, 0));
        GameObject crash = new GameObject("Crash Effect");
        crash.SetActive(false);
        GameObject events = new GameObject("Events");
        events.SetActive(false);
        MeteoriteEvent meteorite = events.AddComponent<MeteoriteEvent>();
        meteorite.world = world;
        meteorite.crashEffectObject = crash;
        SummonMeteorite summon = events.AddComponent<SummonMeteorite>();
        summon.targetCells = new[] { 7 };
        summon.minArrivalTime = summon.maxArrivalTime = 2;
        summon.plantType1 = "Test Meteor Moss";
        // With the other plants weighted 0, only the first plant type can be sown.
        summon.plant2Weight = summon.plant3Weight = summon.plant4Weight = 0;
        events.AddComponent<ShuEventManager>().Events = new ShuEvent[] { meteorite };
        events.SetActive(true);
        Host.Frame();

        summon.Summon();
        // With a two-hour arrival, one added hour shows neither the crash nor any planting. The
        // second hour brings both.
        TimeController.Add(3600);
        Host.Frame();
        Assert.False(crash.activeSelf || EventTestScene.Holds(world, 6, moss));
        TimeController.Add(3600);
        Host.Frame();
        Assert.True(crash.activeSelf);
        Assert.Equal(world.WorldCells[7].transform.position, crash.transform.position);
        // Moss is sown in cells 6, 8 and 9 but not in the target cell 7 itself.
        foreach (int cell in new[] { 6, 8, 9 }) Assert.True(EventTestScene.Holds(world, cell, moss));
        Assert.False(EventTestScene.Holds(world, 7, moss));
        // Landing clears the meteorite's due flag in the saved event data.
        Assert.False(EventSaveData.Load().MeteoriteDue);
        TimeController.SetTimeRate(288);
    }

    [Fact]
    public void StreakStartingPastTheRightEdgeStartsJustPastOneEdgeEitherWay()
    {
        Host.Reset();
        Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        MeteoriteStreak streak = new GameObject("Streak").AddComponent<MeteoriteStreak>();
        streak.meteoriteObj = new GameObject("Streak Rock");
        streak.startingViewportPoint = new Vector2(1.2f, 0.8f);
        streak.targetViewportPoint = new Vector2(0.5f, 0.5f);
        Host.Frame();

        // The start is picked anew on each send, either at x 1.2 or mirrored to -0.2, just past
        // the left edge. Four sends check that every start is one of the two.
        for (int i = 0; i < 4; i++)
        {
            streak.SendMessage("SendMeteoriteAcrossSky");
            float x = camera.WorldToViewportPoint(streak.meteoriteObj.transform.position).x;
            Assert.True(Mathf.Abs(x - 1.2f) < 0.01f || Mathf.Abs(x + 0.2f) < 0.01f, "starts at viewport x " + x);
        }
    }

    [Fact]
    public void UnknownPlantIsNotSownButTheLandingCellsAreStillWatered()
    {
        Host.Reset();
        EventTestScene.Clear();
        WorldInstance world = EventTestScene.World();
        EventTestScene.Shu(new Vector3(0f, 40f, 0f));
        // No rock is given, so only the planter's sowing and watering are exercised.
        MeteoritePlanter planter = Meteorite("Never Grown", null);
        Host.Frames(2);

        planter.DoPlantingNow();
        Assert.Contains("Warning: Never heard of plant: Never Grown", Host.Log);
        // The landing cell and its two neighbours are still watered though nothing is sown.
        Assert.Equal(3, Array.FindAll(world.MyWorldStatus.CellStatus, c => c.Moisture == 1f).Length);
        Assert.DoesNotContain(world.MyWorldStatus.CellStatus, c => c.SeedType != Guid.Empty);
    }

    // The powers object: its FSM plays the power-up flash, grants the power, and after the power's game hours plays
    // the power-down flash and resets Shu.
    static PlayMakerFSM Powers(Shu shu, GameObject screenFill)
    {
        GameObject go = new GameObject("Meteorite Powers");
        go.SetActive(false);
        MeteoritePowersForShu powers = go.AddComponent<MeteoritePowersForShu>();
        powers.myShu = shu;
        // The test below expects this setting to grant Bigness.
        powers.testPower = 1;
        go.AddComponent<MeteoriteScreenFlashPowerUp>().screenFillObj = screenFill;
        go.AddComponent<MeteoriteScreenFlashPowerDown>().screenFillObj = screenFill;
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Idle");
        fsm.Fsm.AddState("Power Up Flash", new SendMessage { methodName = "SetTheSkyAblaze" });
        fsm.Fsm.AddState("Powered", new SendMessage { methodName = "GrantPowers" });
        fsm.Fsm.AddState("Power Down Flash", new SendMessage { methodName = "RemovePowerScreenEffect" });
        fsm.Fsm.AddState("Power Down", new SendMessage { methodName = "ResetProperties" });
        fsm.Fsm.AddTransition("Idle", "ShuGrantPower", "Power Up Flash");
        // The flash components are expected to raise MeteoriteOKToGrantPower and
        // MeteoriteOKToPowerDown once their flashes reach that point. The power is granted and
        // reset only then, not when the power-up or power-down flash starts.
        fsm.Fsm.AddTransition("Power Up Flash", "MeteoriteOKToGrantPower", "Powered");
        fsm.Fsm.AddTransition("Powered", "ShuPowerDown", "Power Down Flash");
        fsm.Fsm.AddTransition("Power Down Flash", "MeteoriteOKToPowerDown", "Power Down");
        fsm.Fsm.AddTransition("Power Down", "FINISHED", "Idle");
        go.SetActive(true);
        return fsm;
    }

    static GameObject PoweredMeteorite()
    {
        GameObject go = new GameObject("Powered Meteorite");
        // The BoxCollider is read straight after adding MeteoriteGrantPowers, so that component
        // brings its own collider. Making it a trigger lets Host.Trigger reach it.
        go.AddComponent<MeteoriteGrantPowers>().GetComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    [Fact]
    public void ShuTouchingAPoweredMeteoriteGetsThePowerAfterTheFlashAndLosesItOnReset()
    {
        Host.Reset();
        EventTestScene.Clear();
        EventTestScene.World();
        Shu shu = EventTestScene.Shu(new Vector3(0f, 40f, 0f));
        GameObject fill = new GameObject("Screen Fill");
        UISprite sprite = fill.AddComponent<UISprite>();
        PlayMakerFSM fsm = Powers(shu, fill);
        GameObject meteorite = PoweredMeteorite();
        TimeController.SetTimeRate(1);
        Host.Frames(2);
        float normalSize = shu.Properties.LargeSize;

        Host.Trigger("Enter", meteorite, shu.gameObject);
        // After 2 seconds the screen fill is fully opaque but no power is granted yet. By 3.6
        // seconds Bigness is active with LargeSize 14, and a second later the fill is hidden and
        // clear.
        Host.RunSeconds(2f);
        Assert.Equal(1f, sprite.alpha, 3);
        Assert.Equal(GameState.ShuCurrentPower.None, GameState.shuCurrentPower);
        Host.RunSeconds(1.6f);
        Assert.Equal(GameState.ShuCurrentPower.Bigness, GameState.shuCurrentPower);
        Assert.Equal(14f, shu.Properties.LargeSize);
        Host.RunSeconds(1f);
        Assert.False(fill.activeSelf);
        Assert.Equal(0f, sprite.alpha);

        // Six game hours later the power-down flash has started while Bigness is still active.
        // About 1.2 seconds after that, the power, Shu's size and the FSM are all back to their
        // starting state.
        TimeController.Add(6 * 3600);
        Host.RunSeconds(0.2f);
        Assert.Equal(GameState.ShuCurrentPower.Bigness, GameState.shuCurrentPower);
        Assert.True(fill.activeSelf);
        Host.RunSeconds(1.2f);
        Assert.Equal(GameState.ShuCurrentPower.None, GameState.shuCurrentPower);
        Assert.Equal(normalSize, shu.Properties.LargeSize);
        Assert.Equal("Idle", fsm.ActiveStateName);
        Assert.False(fill.activeSelf);
        TimeController.SetTimeRate(288);
    }

    [Fact]
    public void NoSecondPowerIsGrantedWhileOneIsActive()
    {
        Host.Reset();
        EventTestScene.Clear();
        Shu shu = EventTestScene.Shu(new Vector3(0f, 40f, 0f));
        GameObject meteorite = PoweredMeteorite();
        GameObject listener = new GameObject("Grant Listener");
        listener.SetActive(false);
        PlayMakerFSM heard = listener.AddComponent<PlayMakerFSM>();
        heard.Fsm.AddState("Waiting");
        heard.Fsm.AddState("Granting");
        // The listener flips state on every ShuGrantPower, so the state name shows whether an odd
        // number of grants was sent.
        heard.Fsm.AddTransition("Waiting", "ShuGrantPower", "Granting");
        heard.Fsm.AddTransition("Granting", "ShuGrantPower", "Waiting");
        listener.SetActive(true);
        Host.Frame();

        // While another power is active, Shu touching the meteorite sends no grant.
        GameState.shuCurrentPower = GameState.ShuCurrentPower.Speediness;
        Host.Trigger("Enter", meteorite, shu.gameObject);
        Assert.Equal("Waiting", heard.ActiveStateName);
        GameState.shuCurrentPower = GameState.ShuCurrentPower.None;
        // An object that isn't Shu sends no grant either, even with no power active.
        Host.Trigger("Enter", meteorite, new GameObject("Rolling Rock", typeof(SphereCollider)));
        Assert.Equal("Waiting", heard.ActiveStateName);
        Host.Trigger("Enter", meteorite, shu.gameObject);
        Assert.Equal("Granting", heard.ActiveStateName);
    }
}
