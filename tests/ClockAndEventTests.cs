/*
 * Exercises the game clock held in TimeController's statics together with the components that read
 * or drive it: the time-of-day tint, the debug rate, add and reset buttons, the labels, the
 * time-lapse capture, the time scaler, shrelic and timed events, and the event and Shu save data.
 * Each test starts from Host.Reset, builds its objects, and steps frames or seconds through Host.
 * Components that need their fields before they start are built on inactive objects and switched
 * on afterwards. Because the clock rate is static, the tests that change it set it back to 288 at
 * their end. EventTestScene clears the other statics the event tests share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// The game clock, the game events and the event save data.
public class ClockAndEventTests
{
    [Fact]
    public void ClockRunsAtItsRateJumpsWithAddAndTheTintFollowsTheHour()
    {
        Host.Reset();
        Host.SetScreen(8, 8);
        new GameObject("UI Camera").AddComponent<UICamera>();
        Material shared = Host.NewMaterial("Plant Sprites");
        GameObject sky = new GameObject("Time Of Day");
        // Kept inactive until its materials, times and colours are set, so the colouriser starts
        // with them in place.
        sky.SetActive(false);
        TimeOfDayColouriser tod = sky.AddComponent<TimeOfDayColouriser>();
        tod.cutOutSpriteMaterial = Host.NewMaterial("Cut Out");
        tod.cutOutJitterSpriteMaterial = Host.NewMaterial("Cut Out Jitter");
        tod.sharedTintMaterials.Add(shared);
        // Four times in hours pair with the four colours; between two times the tint is expected
        // to blend their two colours.
        tod.times = new List<float> { 0, 6, 12, 18 };
        tod.colours = new List<Color> { Color.black, Color.red, Color.white, Color.blue };
        sky.SetActive(true);
        GameObject clockLabel = new GameObject("Debug Time");
        UILabel label = clockLabel.AddComponent<UILabel>();
        clockLabel.AddComponent<TimeDisplay>();
        GameObject rate60 = new GameObject("Rate 60");
        rate60.AddComponent<DebugSetTimeRate>().rate = 60;
        GameObject add6h = new GameObject("Add 6 Hours");
        add6h.AddComponent<DebugAddTime>().timeInSeconds = 6 * 3600;
        TimeLapseScreenTaker lapse = new GameObject("Time Lapse").AddComponent<TimeLapseScreenTaker>();
        lapse.superSize = 1;
        lapse.betweenFrames = 0.25f;
        // The clock is set only after this first frame, once every new component has started.
        Host.Frame();
        DateTime start = new DateTime(2014, 5, 1, 15, 0, 0);
        TimeController.SetCurrentTime(start);

        // At rate 60 one real second moves the clock 60 game seconds, from 15:00 to 15:01.
        NGUIHost.Click(rate60);
        Host.RunSeconds(1f);
        Assert.Equal(60.0, (TimeController.GetTime() - start).TotalSeconds, 0);
        // The label shows the time as text that DateTime.Parse reads back; it may trail the clock
        // by up to two seconds.
        Assert.InRange((TimeController.GetTime() - DateTime.Parse(label.text)).TotalSeconds, 0, 2);
        // 15:01 lies between the times 12 and 18, so index 2 is the segment in use.
        Assert.Equal(2, TimeOfDayColouriser.TimeIndex);
        // Worked value: 15:01 is 15 + 1/60 hours, and (15.0167 - 12) / 6 ≈ 0.503 of the way from
        // white to blue.
        Color afternoon = Color.Lerp(Color.white, Color.blue, (15f + 1f / 60f - 12f) / 6f);
        Assert.Equal(afternoon.r, TimeOfDayColouriser.TimeTint.r, 2);
        // The same tint must also be written to the shared material's _TODColour property.
        Assert.Equal(TimeOfDayColouriser.TimeTint, shared.GetColor("_TODColour"));

        // 15:01 plus six hours plus another second at rate 60 is about 21:02, past the last time,
        // 18.
        NGUIHost.Click(add6h);
        Host.RunSeconds(1f);
        Assert.Equal(21, TimeController.GetTime().Hour);
        Assert.Equal(3, TimeOfDayColouriser.TimeIndex);
        // Past the last time there is no next colour to blend towards, so the tint is expected to
        // stay at the last colour, blue.
        Assert.True(shared.GetColor("_TODColour").r < 0.001f && shared.GetColor("_TODColour").b > 0.999f);

        // F11 once starts the time lapse and again 0.9 s later stops it; at 0.25 s between frames
        // some captures are written in between.
        Host.KeyDown(KeyCode.F11);
        Host.Frame();
        Host.KeyUp(KeyCode.F11);
        Host.RunSeconds(0.9f);
        Host.KeyDown(KeyCode.F11);
        Host.Frame();
        // The count taken after stopping must not grow over the next second, which shows the
        // capture really stopped.
        int shots = Directory.GetFiles(Application.persistentDataPath, "*.png").Length;
        Host.RunSeconds(1f);
        Assert.True(shots > 0 && shots == Directory.GetFiles(Application.persistentDataPath, "*.png").Length);
        // A held button starts the capture once.
        lapse.buttonName = "Time Lapse";
        Host.ButtonDown("Time Lapse");
        Host.Frames(4);
        Host.ButtonUp("Time Lapse");
        Host.RunSeconds(1f);
        Assert.True(Directory.GetFiles(Application.persistentDataPath, "*.png").Length > shots);
        // Puts the static rate back to 288 for the tests that follow.
        TimeController.SetTimeRate(288);
    }

    [Fact]
    public void ColoursPastTheLastTimeAreIgnored()
    {
        Host.Reset();
        TimeOfDayColouriser tod = new GameObject("Time Of Day").AddComponent<TimeOfDayColouriser>();
        tod.cutOutSpriteMaterial = Host.NewMaterial("Cut Out");
        tod.cutOutJitterSpriteMaterial = Host.NewMaterial("Cut Out Jitter");
        // Two times but three colours: only as many colours as times may be used, so the third is
        // never read and no error may be logged.
        tod.times = new List<float> { 0, 12 };
        tod.colours = new List<Color> { Color.black, Color.red, Color.white };
        TimeController.SetCurrentTime(new DateTime(2014, 5, 1, 15, 0, 0));
        Host.Frames(2);
        // At 15:00, past the last time 12, the index is that of the last time.
        Assert.Equal(1, TimeOfDayColouriser.TimeIndex);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TimeScaledBeforeTheScalerStartsComesBackToTheNormalStep()
    {
        Host.Reset();
        // Scales time to zero before any TimeScaler exists; once one has started, scaling back to
        // 1 must restore the 0.02 s fixed step.
        TimeScaler.ScaleTime(0f);
        new GameObject("Time Scaler").AddComponent<TimeScaler>();
        Host.Frame();
        TimeScaler.ScaleTime(1f);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }

    [Fact]
    public void TimeSetBeforeTheClockStartsHoldsAndRateChangesTakeEffectAtOnce()
    {
        Host.Reset();
        new GameObject("UI Camera").AddComponent<UICamera>();
        GameObject rateLabel = new GameObject("Debug Rate");
        UILabel label = rateLabel.AddComponent<UILabel>();
        rateLabel.AddComponent<RateDisplay>();
        GameObject fast = new GameObject("Rate 7200");
        fast.AddComponent<DebugSetTimeRate>().rate = 7200;
        GameObject backwards = new GameObject("Rate -5");
        backwards.AddComponent<DebugSetTimeRate>().rate = -5;
        GameObject reset = new GameObject("Reset Time");
        reset.AddComponent<ResetTime>();
        new GameObject("Debug Time").AddComponent<UILabel>().gameObject.AddComponent<TimeDisplay>();
        // Rate and time are set before any frame has run, and the clock must keep them once it
        // starts.
        TimeController.SetTimeRate(60);
        DateTime start = new DateTime(2014, 5, 1, 6, 0, 0);
        TimeController.SetCurrentTime(start);

        Host.Frame();
        // The clock must still read the set time, give or take a second.
        Assert.InRange((TimeController.GetTime() - start).TotalSeconds, 0, 1);
        DateTime before = TimeController.GetTime();
        NGUIHost.Click(fast);
        Host.RunSeconds(0.5f);
        // 7200 × 0.5 s = 3600 game seconds, so the new rate must apply from the click onwards.
        Assert.Equal(3600.0, (TimeController.GetTime() - before).TotalSeconds, 0);
        Assert.Equal("Rate: 7200x", label.text);

        NGUIHost.Click(backwards);
        before = TimeController.GetTime();
        Host.RunSeconds(1f);
        // With the -5 button clicked, one real second is expected to move the clock forward by one
        // game second.
        Assert.Equal(1.0, (TimeController.GetTime() - before).TotalSeconds, 1);

        TimeController.SetTimeRate(7200);
        NGUIHost.Click(reset);
        // ResetTime puts the clock back to the real time and the rate back to 1.
        Assert.InRange((DateTime.Now - TimeController.GetTime()).TotalSeconds, 0, 5);
        Assert.Equal(1f, TimeController.GetRate());
        TimeController.SetTimeRate(288);
    }

    [Fact]
    public void ShrelicIsSeededOnceByAFullTailSeedAndTheSeedingIsSaved()
    {
        Host.Reset();
        // Worlds, species and save data left in statics by earlier tests are cleared before the
        // scene is built.
        EventTestScene.Clear();
        PlantProperties shuplant = EventTestScene.Species("Test Shuplant");
        WorldInstance world = EventTestScene.World();
        // Two frames let the world load before the event and the seed are built.
        Host.Frames(2);
        GameObject shrelic = new GameObject("Shrelic");
        shrelic.SetActive(false);
        shrelic.AddComponent<SphereCollider>().isTrigger = true;
        shrelic.AddComponent<Shrelic>();
        GameObject events = new GameObject("Events");
        events.SetActive(false);
        ShrelicEvent ev = events.AddComponent<ShrelicEvent>();
        ev.shrelicObject = shrelic;
        ev.shrelicIndex = 2;
        ev.cell = 10;
        ev.shuplantName = "Test Shuplant";
        // The manager is handed its events while inactive; switching the object on starts the
        // shrelic event.
        events.AddComponent<ShuEventManager>().Events = new ShuEvent[] { ev };
        GameObject seed = new GameObject("Shu Tail Seed");
        seed.SetActive(false);
        seed.AddComponent<SphereCollider>();
        ShuTailSeed tailSeed = seed.AddComponent<ShuTailSeed>();
        tailSeed.isGrowingSeed = true;
        tailSeed.faceSprite = new GameObject("Seed Face").AddComponent<tk2dSprite>();
        tailSeed.orientTransform = seed.transform;
        events.SetActive(true);
        seed.SetActive(true);
        Host.Frame();
        // Starting the event shows the shrelic, reserves cell 10 and parents the shrelic to that
        // cell.
        Assert.True(shrelic.activeSelf && world.MyWorldStatus.CellStatus[10].IsReserved);
        Assert.Equal(world.WorldCells[10].transform, shrelic.transform.parent);

        // After three and a half game days the seed's touch must not yet sow the cell.
        TimeController.Add(3.5f * 86400);
        Host.Frame();
        Host.Trigger("Enter", shrelic, seed);
        Host.Frame();
        Assert.False(EventTestScene.Holds(world, 10, shuplant));

        // After seven days in all the touch sows the species; the second touch checks that seeding
        // happens only once.
        TimeController.Add(3.5f * 86400);
        Host.Frame();
        Host.Trigger("Enter", shrelic, seed);
        Host.Frame();
        Host.Trigger("Enter", shrelic, seed);
        Host.Frame();
        Assert.True(EventTestScene.Holds(world, 10, shuplant));
        // Seeding spends the tail seed, leaving its size near zero.
        Assert.True(ShuStateSaveData.MyShuStateSaveData.TailSeedSize < 0.01f);
        Assert.Single(Host.Log.FindAll(l => l == "Successfully seeded a shrelic!"));
        // EventSaveData.Load reads the file, so this shows the flag for index 2 was saved.
        Assert.True(EventSaveData.Load().IsShrelicSeeded[2]);
    }

    [Fact]
    public void ShrelicSeededInAnEarlierGameIsActiveAgainAfterLoading()
    {
        Host.Reset();
        EventTestScene.Clear();
        EventTestScene.World();
        Host.Frames(2);
        // Index 2 is marked seeded and saved, then the loaded copy is dropped so the next read
        // comes from the file.
        Universe.MyEventSaveData.IsShrelicSeeded[2] = true;
        Universe.MyEventSaveData.Save();
        Universe.MyEventSaveData = null;
        Shrelic shrelic = new GameObject("Shrelic").AddComponent<Shrelic>();
        GameObject events = new GameObject("Events");
        events.SetActive(false);
        ShrelicEvent ev = events.AddComponent<ShrelicEvent>();
        ev.shrelicObject = shrelic.gameObject;
        ev.shrelicIndex = 2;
        ev.cell = 10;
        events.AddComponent<ShuEventManager>().Events = new ShuEvent[] { ev };
        events.SetActive(true);

        Host.Frame();
        // The event must activate a shrelic that the saved data marks as seeded.
        Assert.True(shrelic.IsShrelicActive);
    }

    /// <summary>
    /// Makes a shrelic at the position and marks it active straight away.
    /// </summary>
    static Shrelic ActiveShrelic(Vector3 position)
    {
        GameObject go = new GameObject("Shrelic");
        go.transform.position = position;
        Shrelic shrelic = go.AddComponent<Shrelic>();
        shrelic.IsShrelicActive = true;
        return shrelic;
    }

    [Fact]
    public void ShrelicsOfAnUnloadedSceneNoLongerTakePartInTheAtmosphere()
    {
        Host.Reset();
        // Two active shrelics in the first scene; the exchange called with 10 at the origin is
        // expected to return 10.
        ActiveShrelic(Vector3.zero);
        ActiveShrelic(new Vector3(0f, 100f, 0f));
        Host.Frame();
        Assert.Equal(10f, Shrelic.ShrelicAtmosphereExchangeService(10f, Vector3.zero));

        // Host.Reset unloads the first pair; with the second pair at heights 50 and 60 the call is
        // expected to give back the 0 it is passed, the unloaded pair no longer counted.
        Host.Reset();
        ActiveShrelic(new Vector3(0f, 50f, 0f));
        ActiveShrelic(new Vector3(0f, 60f, 0f));
        Host.Frame();
        Assert.Equal(0f, Shrelic.ShrelicAtmosphereExchangeService(0f, Vector3.zero));
    }

    [Fact]
    public void TimedEventWaitsForItsHoursThenHandsOnToTheNext()
    {
        Host.Reset();
        EventTestScene.Clear();
        MusicController.targetSong = MusicController.TargetSong.None;
        GameObject events = new GameObject("Events");
        events.SetActive(false);
        TimeBasedBroadcastEvent day = events.AddComponent<TimeBasedBroadcastEvent>();
        // The day event runs from hour 10 to 20, the night event from 20 to 6, wrapping past
        // midnight.
        day.hourStart = 10;
        day.hourEnd = 20;
        day.targetSong = MusicController.TargetSong.DayMusic;
        TimeBasedBroadcastEvent night = events.AddComponent<TimeBasedBroadcastEvent>();
        night.hourStart = 20;
        night.hourEnd = 6;
        night.targetSong = MusicController.TargetSong.NightMusic;
        // Each event names the other as next, so day and night hand over to each other in turn.
        day.nextEvents = new List<TimeBasedBroadcastEvent> { night };
        night.nextEvents = new List<TimeBasedBroadcastEvent> { day };
        events.AddComponent<ShuEventManager>().Events = new ShuEvent[] { day, night };
        // At rate 1 the few frames here barely move the clock; the hours come from the Add calls.
        TimeController.SetTimeRate(1);
        TimeController.GetTime();
        TimeController.SetCurrentTime(new DateTime(2014, 5, 1, 9, 0, 0));
        events.SetActive(true);

        Host.Frames(2);
        // At 9:00, before hour 10, no song has been chosen.
        Assert.Equal(MusicController.TargetSong.None, MusicController.targetSong);
        // 9:00 + 1 h = 10:00 starts the day; + 10 h = 20:00 hands on to the night; + 14 h = 10:00
        // the next day hands back to the day.
        TimeController.Add(3600);
        Host.Frame();
        Assert.Equal(MusicController.TargetSong.DayMusic, MusicController.targetSong);
        TimeController.Add(10 * 3600);
        Host.Frame();
        Assert.Equal(MusicController.TargetSong.NightMusic, MusicController.targetSong);
        TimeController.Add(14 * 3600);
        Host.Frame();
        Assert.Equal(MusicController.TargetSong.DayMusic, MusicController.targetSong);
        TimeController.SetTimeRate(288);
    }

    [Fact]
    public void SaveDataIsWrittenOnPauseReadBackAndTheQueueCheckSendsItsEvent()
    {
        Host.Reset();
        EventTestScene.Clear();
        EventTestScene.World();
        Host.Frames(2);
        DateTime due = new DateTime(2014, 5, 2, 8, 30, 0);
        Universe.MyEventSaveData.MeteoriteDue = true;
        Universe.MyEventSaveData.MeteoriteDueTime = due;
        Universe.MyEventSaveData.IsShrelicSeeded[1] = true;
        ShuStateSaveData.MyShuStateSaveData.TailSeedSize = 0.4f;

        // Pausing writes the event and Shu save data; nulling the statics makes the next reads
        // load them from the files.
        Host.Pause(true);
        Universe.MyEventSaveData = null;
        ShuStateSaveData.MyShuStateSaveData = null;
        Assert.True(File.Exists(Application.persistentDataPath + "/EventSaveData.xml"));
        Assert.Equal(due, Universe.MyEventSaveData.MeteoriteDueTime);
        // The seeded flags keep all four entries, with only index 1 set.
        Assert.Equal(new[] { false, true, false, false }, Universe.MyEventSaveData.IsShrelicSeeded);
        Assert.Equal(0.4f, ShuStateSaveData.MyShuStateSaveData.TailSeedSize);

        GameObject dialogue = new GameObject("Meteorite Dialogue");
        dialogue.SetActive(false);
        PlayMakerFSM fsm = dialogue.AddComponent<PlayMakerFSM>();
        // The dialogue moves from Asking to Queued on "Meteorite In Queue" and from Queued to Free
        // on "Meteorite Not In Queue"; it has no other transitions, so the events must come in
        // that order.
        fsm.Fsm.AddState("Asking");
        fsm.Fsm.AddState("Queued");
        fsm.Fsm.AddState("Free");
        fsm.Fsm.AddTransition("Asking", "Meteorite In Queue", "Queued");
        fsm.Fsm.AddTransition("Queued", "Meteorite Not In Queue", "Free");
        dialogue.SetActive(true);
        Host.Frame();
        GameObject checker = new GameObject("Meteorite Queue Check");
        CheckQueueForMeteorite check = checker.AddComponent<CheckQueueForMeteorite>();
        // Adding the checker alone is enough to send "Meteorite In Queue", since the meteorite is
        // due.
        Assert.Equal("Queued", fsm.ActiveStateName);
        Universe.MyEventSaveData.MeteoriteDue = false;
        // With nothing due, Check sends "Meteorite Not In Queue".
        check.Check();
        Assert.Equal("Free", fsm.ActiveStateName);
    }

    [Fact]
    public void MissingSaveFilesGiveTheDefaults()
    {
        Host.Reset();
        EventTestScene.Clear();

        // With no save files, reading the statics creates new data with nothing due, no shrelic
        // seeded and an empty tail seed, and logs this without errors.
        Assert.False(Universe.MyEventSaveData.MeteoriteDue);
        Assert.Equal(new bool[4], Universe.MyEventSaveData.IsShrelicSeeded);
        Assert.Equal(0f, ShuStateSaveData.MyShuStateSaveData.TailSeedSize);
        Assert.Contains("No event save data. Creating a new file.", Host.Log);
        Assert.Empty(Host.Errors);
    }
}

// The pieces of the main scene the event and meteorite tests share, built as the scene holds them.
static class EventTestScene
{
    // The game keeps its worlds, species, save data and drivers in statics; Universe and PlantDatabase have no way
    // to drop them, so their fields are cleared here by reflection.
    public static void Clear()
    {
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
        TestScene.ClearUniverse();
        // Marks the plant database as not loaded, so it reads species again, including ones saved
        // by Species.
        typeof(PlantDatabase).GetField("isLoaded", flags).SetValue(null, false);
        Universe.MyEventSaveData = null;
        ShuStateSaveData.MyShuStateSaveData = null;
        // Drops drivers left over from earlier tests.
        Folk.MasterDriver.Clear();
        GameState.shuCurrentPower = GameState.ShuCurrentPower.None;
    }

    // A species saved as the player's own plant (persistentDataPath/MyPlants), found by name once the database loads.
    public static PlantProperties Species(string name)
    {
        PlantProperties species = PlantProperties.NewPlant();
        species.plantName = name;
        species.SaveAsCustomPlant();
        return species;
    }

    // The species is sown on the cell, or has sprouted there since.
    public static bool Holds(WorldInstance world, int cell, PlantProperties species)
    {
        WorldCellStatus status = world.MyWorldStatus.CellStatus[cell];
        // A species counts if either the sown seed or the grown plant on the cell carries its
        // guid.
        return status.SeedType == species.guid || status.PlantType == species.guid;
    }

    // "Earth 2": a small world whose cells were built in the editor; it loads through its loading ticket.
    public static WorldInstance World()
    {
        return TestScene.World("Earth 2", Vector3.zero, 20f, 5f);
    }

    // Shu, the player's driver, held still above the world.
    public static Shu Shu(Vector3 position)
    {
        GameObject go = new GameObject("Shu Folk");
        // Inactive while it is tagged, placed and configured, so Shu starts with these settings.
        go.SetActive(false);
        go.tag = "Player";
        go.transform.position = position;
        go.AddComponent<SphereCollider>();
        Shu shu = go.AddComponent<Shu>();
        // Kinematic, so physics leaves it where it was put.
        shu.rigidbody.isKinematic = true;
        shu.IsDriver = true;
        shu.propertyFile = "Shu";
        go.SetActive(true);
        return shu;
    }
}
