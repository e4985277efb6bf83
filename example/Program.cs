/*
 * Builds a small Earth 2 game scene in code, plays it frame by frame through Host, and prints what
 * the game reports at each step. The builders run in a fixed order because later ones take what
 * earlier ones return: the Earth 2 prefab feeds the recycling centres and the sky, Shu feeds the
 * UI, and the sound pond feeds the music. The events wait until Earth 2 has been handed out and
 * its loading frame has run. Most objects are made inactive, wired, and then switched on. The
 * printed lines read shared state from Host and from the game's statics: Universe, GameState,
 * TimeController and ApplicationOptions.
 */
using System;
using System.IO;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// The start program: plays the scene's part. It builds the main scene in code (the objects and field values a
// scene file would hold), runs frames, plays the player's keys and clicks, and prints what the game does.
// Arguments: seconds of free play before the quit (default 6), and a folder for the player's saves (default a fresh
// one), so a second run with the same folder loads the garden the first one saved.
public static class Program
{
    /// <summary>
    /// Name of the recycling centre that holds the Earth 2 prefab. RecyclingCentres registers the
    /// centre under this name and Main asks for a new item by it, so the two uses must match.
    /// </summary>
    const string WorldCentre = "RC_Earth 2";

    public static void Main(string[] args)
    {
        // A first argument that is not a whole number makes int.Parse throw, which ends the run
        // before any object is made.
        int seconds = args.Length > 0 ? int.Parse(args[0]) : 6;
        // Host is reset before any object exists. The echo, the screen size and the data path are
        // set next, so every component created afterwards sees them.
        Host.Reset();
        Host.Echo = false;
        Host.SetScreen(1920, 1080);
        // Directory.CreateDirectory also succeeds when the folder already exists. That is what
        // lets a second run with the same folder find the first run's Earth 2.worldstatus file.
        if (args.Length > 1) Host.PersistentDataPath = Directory.CreateDirectory(args[1]).FullName;
        // The physics engine's part: bodies' spheres rest and roll on the world's colliders.
        Host.DetectContacts = true;

        // Assets: the world prefab, as its builder left it in the editor, and the pooled prefabs.
        GameObject earth2 = Earth2Prefab();
        // Reported before any scene object exists, so the figures describe only what the editor
        // build step left on the prefab.
        Say("Editor built Earth 2: " + Built(earth2.GetComponent<WorldInstance>()) + ".");

        // The scene.
        AppSetup();
        // The centres must exist before CreateNew below, which looks its centre up by
        // WorldCentre's name.
        RecyclingCentres(earth2);
        Camera mainCamera = Cameras();
        Shu shu = ShuAndController();
        TimeOfDayColouriser tod = Clock();
        // Sky returns the same Material it is given, the prefab sky maker's. Tint later reads from
        // it the colours the atmosphere writes.
        Material sky = Sky(earth2.GetComponent<WorldInstance>().skyMaker.material);
        SoundPondJamSession pond = SoundPond();
        PlayMakerFSM music = Music(pond);
        MeteoriteLanded rock = Meteorite();
        Ui ui = UI(shu);
        // Read before the first frame runs, so it holds the clock before the world status sets it.
        // The clock line and the music line print it next to the later value.
        DateTime start = TimeController.GetTime();

        // The spawner's part: Earth 2 handed out by its centre; its loading ticket does the rest.
        RecycleableItem item = RecyclingCentre.CreateNew(WorldCentre, Vector3.zero, Quaternion.identity, 0);
        // Earth 2 is spawned at the origin, and the other builders rely on that: Shu starts at (0,
        // 225, 0) and the pond sits at (0, -222, 0) around a base radius of 220. Gap also measures
        // heights from the origin.
        WorldInstance earth = item.GetComponent<WorldInstance>();
        // Checked before any frame has run, to contrast with the registration check after the
        // first frame.
        Say("Earth 2 handed out by " + WorldCentre + ", its ticket waiting; registered: " + (Universe.FindWorldByName("Earth 2") != null) + ".");

        // The first frame starts the components. The next two lines read its results: the options
        // applied and the loading ticket served.
        Host.Frame();
        // Only log lines beginning with "Input type" are kept, joined with semicolons.
        Say("Options applied: target " + Application.targetFrameRate + " fps, sleep timeout " + Screen.sleepTimeout
            + ", run in background " + Application.runInBackground + ", rhythm " + Universe.Rhythm + "; log: "
            + string.Join("; ", Host.Log.FindAll(l => l.StartsWith("Input type"))) + "; language " + Localization.instance.currentLanguage + ".");
        Say("Loading ticket served: Earth 2 registered " + (Universe.FindWorldByName("Earth 2") == earth) + " with "
            + earth.NumCells + " cells, gravity " + earth.GetComponent<WorldGravitySource>().accelerationDueToGrav
            + "; nearest world to (0, 300, 0): " + Universe.FindNearestWorldInstance(new Vector3(0f, 300f, 0f)).worldName
            + "; garden loaded from file: " + earth.MyWorldStatus.WasLoaded + ".");
        // The surface point straight above the centre. Its height also serves below as the world's
        // radius when the roll angle is turned into a distance.
        Vector3 top = earth.SampleSurfacePointWorld(Vector3.up);
        Say("Surface: top at height " + top.y.ToString("F2") + " in cell " + earth.IdentifyCellByPosition(top)
            + ", water level " + earth.MyWorldStatus.WaterLevel + ".");
        Say("Game clock " + start.ToString("yyyy-MM-dd HH:mm") + " (the real time) -> set by the world status to " + TimeController.GetTime().ToString("yyyy-MM-dd HH:mm") + ".");
        // Garden(WorldInstance) prints both the saved cell data and the plants actually standing,
        // so a difference between the two shows up here.
        Say("Garden at start: " + Garden(earth));
        GameObject na, crash;
        // The events are made only now, after the ticket frame has registered Earth 2, and the
        // next frame lets them start.
        Events(earth, out na, out crash);
        Host.Frame();
        // The arrival is judged by its log message. If the message is absent, the line assumes the
        // save data already recorded Na's arrival. The rock's cell and sowing are printed only
        // when the rock is active.
        Say("Events: " + (Host.Log.Contains("Meteorite Person Incoming!") ? "\"Meteorite Person Incoming!\"" : "Na came in an earlier session (save data)")
            + "; Na shown " + na.activeSelf + " on cell " + earth.IdentifyCellByPosition(na.transform.position) + "; crash effect shown " + crash.activeSelf
            + (crash.activeSelf ? " on cell " + earth.IdentifyCellByPosition(crash.transform.position) : "") + "; meteorite rock shown " + rock.gameObject.activeSelf
            + (rock.gameObject.activeSelf ? " (its FSM told of the crash) on cell " + earth.IdentifyCellByPosition(rock.transform.position) + ": " + Sown(earth, rock) : "") + ".");
        Say("Game state in the intro: " + GameState.inputMode + ".");

        // Shu drops onto the ground and settles.
        float dropGap = Gap(shu, earth);
        // Starting at height 225 over a surface near 220, Shu needs time to fall and settle. The
        // gap is therefore measured before the run and again after it.
        Host.RunSeconds(1.5f);
        Say("Shu dropped from " + dropGap.ToString("F2") + " above the ground: " + Ground(shu, earth) + ".");

        // The start button, clicked as the UI camera would deliver the touch.
        NGUIHost.Click(ui.start);
        // One frame lets the click's effects reach GameState before the input mode is printed.
        Host.Frame();
        Say("Start button clicked at " + Time.time.ToString("F1") + " s: game state " + GameState.inputMode + ".");

        // The right arrow held (the input manager's "Horizontal" axis): Shu rolls.
        float angle = shu.LastAngleAroundWorld;
        int cell = shu.LastCellIndexOnWorld;
        Host.SetAxis("Horizontal", 1f);
        Host.RunSeconds(3f);
        // Distance is the angle change in radians times the top radius. For example, 10 degrees
        // gives 10 × 0.01745 × 220 ≈ 38.4. DeltaAngle takes the shorter way round, so the result
        // never exceeds half a circumference.
        Say("Right held 3 s: Shu rolled " + (Mathf.Abs(Mathf.DeltaAngle(angle, shu.LastAngleAroundWorld)) * Mathf.Deg2Rad * top.y).ToString("F1")
            + " along the surface, cell " + cell + " -> " + shu.LastCellIndexOnWorld + ", speed " + shu.rigidbody.velocity.magnitude.ToString("F1")
            + ", spin " + shu.rigidbody.angularVelocity.z.ToString("F1") + " rad/s, its tail " + (shu.myBody.tailRB.position - shu.transform.position).magnitude.ToString("F1")
            + " behind; " + Ground(shu, earth) + ".");
        Say("Camera: " + Follow(mainCamera, shu) + ".");
        // The axis is set back to zero and a further second runs before Fire1 is pressed.
        Host.SetAxis("Horizontal", 0f);
        Host.RunSeconds(1f);

        // Fire1 held: Shu charges (shrinks); released, it jumps off the ground.
        Host.ButtonDown("Fire1");
        // Fire1 is held for 0.75 s. The size is read before release, while Shu is still charged.
        Host.RunSeconds(0.75f);
        float size = shu.LastSize;
        Host.ButtonUp("Fire1");
        // Three measures of the jump: peak gap, the largest speed along Shu's up vector, and the
        // time spent more than 0.05 above ground.
        float peak = 0f, rising = 0f, airborne = 0f;
        // At most 180 frames. The loop ends early only when Shu is back within 0.05 after having
        // risen above 1. A hop that never passes 1 runs all 180 frames.
        for (int i = 0; i < 180; i++)
        {
            Host.Frame();
            float gap = Gap(shu, earth);
            if (gap > peak) peak = gap;
            rising = Mathf.Max(rising, Vector3.Dot(shu.rigidbody.velocity, shu.LastUpVector));
            if (gap > 0.05f) airborne += Host.FrameTime;
            else if (peak > 1f) break;
        }
        // The gravity multiplier and the state name are read after landing, so they show the
        // Rolling state's values rather than the jump's.
        Say("Fire1 held 0.75 s: Shu charged to size " + size.ToString("F2") + " (from " + shu.Properties.LargeSize + "); released: jumped at "
            + rising.ToString("F1") + " up, rose " + peak.ToString("F1") + " above the ground, flew " + airborne.ToString("F2")
            + " s with gravity x" + shu.GetComponent<CustoGravObject>().gravMultiplier + " (its FSM: " + shu.stateMachines[0].ActiveStateName + ") and landed: " + Ground(shu, earth) + ".");
        Say("Camera: " + Follow(mainCamera, shu) + "; Shu cam shown " + ui.shuCam.enabled + " (touch mode " + GameState.uiTouchMode + ").");

        // The clock, the tint it gives the sprites, the sky's colours and the music chosen by the hour.
        Say("Clock " + TimeController.GetTime().ToString("HH:mm") + " at rate " + TimeController.GetRate() + ": " + Tint(tod, sky) + ".");
        // The music line ends with the day of the real date captured before the first frame.
        Say("Music: " + Music(music) + " (the day's song picked on the first frame, by the real date: day " + start.Day + ").");

        // The debug menu's "Add 7 Hours": evening, night music.
        NGUIHost.Click(ui.addHours);
        // Two seconds cover the music FSM's one-second fade out before the chosen song is printed.
        Host.RunSeconds(2f);
        Say("Debug button \"Add 7 Hours\" clicked: clock " + TimeController.GetTime().ToString("HH:mm") + ": " + Tint(tod, sky) + ".");
        Say("Music: " + Music(music) + ".");
        Say("Garden: " + Garden(earth));

        // Free play; the meteorite spawner's countdown (one game hour) runs out.
        NGUIHost.Click(ui.water);
        // The water button's effect shows in the mean moisture that Garden prints.
        Say("Debug button \"Water World\" clicked: " + Garden(earth));
        // The rock's cell before free play, or -1 while the rock is hidden. A change afterwards is
        // read as a crash. A second landing on the same cell reads as no crash.
        int landed = rock.gameObject.activeSelf ? earth.IdentifyCellByPosition(rock.transform.position) : -1;
        // Free play runs for the number of seconds given as the first argument.
        Host.RunSeconds(seconds);
        Say("After " + Time.time.ToString("F1") + " s (" + TimeController.GetTime().ToString("HH:mm") + "): " + Garden(earth));
        int now = rock.gameObject.activeSelf ? earth.IdentifyCellByPosition(rock.transform.position) : -1;
        Say("Meteorite spawner: " + (now != landed ? "crashed, its rock landed on cell " + now + ": " + Sown(earth, rock) : "no crash yet")
            + "; Shu's power " + GameState.shuCurrentPower + " (powers FSM " + ui.powers.ActiveStateName + ").");
        Say("Tutorials for " + ApplicationOptions.InputType + ": " + string.Join(", ", Array.ConvertAll(ui.hints, h => h.name + " " + h.ActiveStateName))
            + "; shown so far: roll " + Universe.MyEventSaveData.TiltTutDisplayCount + ", jump " + Universe.MyEventSaveData.JumpTutDisplayCount + ".");

        // Escape opens the quit menu and closes it; the quit key (Q) quits, and the world saves its garden.
        string statusFile = Application.persistentDataPath + "/Earth 2.worldstatus";
        // Each Press spans two frames, so the menu and time scale below are read after the key has
        // come back up.
        Press(KeyCode.Escape);
        Say("Escape: quit menu shown " + ui.quitMenu.activeSelf + ", game state " + GameState.inputMode + ", time scale " + Time.timeScale + ".");
        Press(KeyCode.Escape);
        Say("Escape again: quit menu shown " + ui.quitMenu.activeSelf + ", game state " + GameState.inputMode + ", time scale "
            + Time.timeScale + ", quit " + Host.QuitRequested + ".");
        Press(KeyCode.Q);
        Say("Q released: quit " + Host.QuitRequested + "; garden saved to " + statusFile + ": " + File.Exists(statusFile)
            + "; read back: " + Garden(new WorldStatus(earth.NumCells, "Earth 2")));
        // Everything Host collected as errors during the run is counted and then listed one per
        // line.
        Say("Errors: " + Host.Errors.Count + ".");
        foreach (string e in Host.Errors) Say("Error: " + e);
        // Host.Quit comes last, after every line that reads game state.
        Host.Quit();
    }

    static void Say(string line)
    {
        // Every report line goes to standard output, one line per call.
        Console.WriteLine(line);
    }

    static void Press(KeyCode key)
    {
        // Down and up fall in separate frames. Components that act on the press and those that act
        // on the release each get a frame to see it.
        Host.KeyDown(key);
        Host.Frame();
        Host.KeyUp(key);
        Host.Frame();
    }

    // Prints.

    static string F(Vector3 v)
    {
        // Two decimals per axis keeps the printed vectors short and comparable between runs.
        return "(" + v.x.ToString("F2") + ", " + v.y.ToString("F2") + ", " + v.z.ToString("F2") + ")";
    }

    static string F(Color c)
    {
        // The alpha channel is left out. Only red, green and blue are printed.
        return "(" + c.r.ToString("F2") + ", " + c.g.ToString("F2") + ", " + c.b.ToString("F2") + ")";
    }

    static string Built(WorldInstance wi)
    {
        // Adds up the vertex counts of every cell's soil mesh. The fill mesh is counted separately
        // after it.
        int rendVerts = 0;
        foreach (WorldCell cell in wi.WorldCells) rendVerts += cell.rendererObj.GetComponent<MeshFilter>().sharedMesh.vertices.Length;
        // The water counts as built when the foreground top ring has been instantiated. The other
        // three water rings are not checked.
        return wi.NumCells + " cells (" + rendVerts + " soil vertices, fill mesh of "
            + wi.fillRendererObj.GetComponent<MeshFilter>().sharedMesh.vertices.Length + "), "
            + wi.world2DCollisionMaker.GetComponentsInChildren<BoxCollider2D>().Length + " 2D and "
            + wi.world3DCollisionMaker.GetComponentsInChildren<BoxCollider>().Length + " 3D colliders, sky ring of "
            + wi.skyMaker.InstanceGameObject.GetComponent<MeshFilter>().sharedMesh.vertices.Length + " vertices, water "
            + (wi.waterFGTop.IsInstantiated ? "built" : "missing");
    }

    static string Garden(WorldInstance world)
    {
        // Counts the cells that hold a spawned plant object. The status counts below come from the
        // saved cell data, so the two numbers can differ.
        int shown = 0;
        foreach (WorldCell cell in world.WorldCells) if (cell.MyPlant != null) shown++;
        return Garden(world.MyWorldStatus) + " Plants standing in the cells: " + shown + ".";
    }

    static string Garden(WorldStatus status)
    {
        // Guid.Empty marks a cell with no plant or seed. Scale and health are summed only over
        // cells with a plant.
        int plants = 0, seeds = 0, stasis = 0;
        float scale = 0f, health = 0f, moisture = 0f;
        foreach (WorldCellStatus cell in status.CellStatus)
        {
            // For example, three plants of scale 0.5, 1 and 1.5 sum to 3 and print a mean of
            // 1.000.
            if (cell.PlantType != Guid.Empty) { plants++; scale += cell.PlantScale; health += cell.PlantHealth; }
            if (cell.SeedType != Guid.Empty) seeds++;
            // Stasis is counted only among cells that have a seed.
            if (cell.SeedType != Guid.Empty && cell.SeedIsInStasis) stasis++;
            moisture += cell.Moisture;
        }
        // Math.Max(1, plants) keeps the plant means at 0.000 when there are no plants. Moisture is
        // averaged over every cell, planted or not.
        return plants + " plants (mean scale " + (scale / Math.Max(1, plants)).ToString("F3") + ", health "
            + (health / Math.Max(1, plants)).ToString("F3") + "), " + seeds + " seeds (" + stasis + " in stasis), mean moisture "
            + (moisture / status.NumCells).ToString("F3") + ".";
    }

    // What a landed meteorite left: the seeds and water on its cell and the two beside it.
    static string Sown(WorldInstance world, MeteoriteLanded rock)
    {
        // The rock's own cell is found from its world position and checked together with its two
        // neighbours.
        int cell = world.IdentifyCellByPosition(rock.transform.position), seeded = 0;
        float moisture = 0f;
        for (int i = -1; i <= 1; i++)
        {
            // cell - 1 to cell + 1 pass through WrapCellIndex before indexing CellStatus.
            WorldCellStatus status = world.MyWorldStatus.CellStatus[world.WrapCellIndex(cell + i)];
            if (status.SeedType != Guid.Empty || status.PlantType != Guid.Empty) seeded++;
            // Dividing each moisture by 3 as it is added gives the mean of the three cells
            // directly.
            moisture += status.Moisture / 3f;
        }
        return seeded + " of the 3 cells there sown, mean moisture " + moisture.ToString("F2");
    }

    // How far Shu's ball is above the ground under it.
    static float Gap(Shu shu, WorldInstance world)
    {
        // The gap is the distance from the origin minus the surface radius in Shu's direction,
        // minus the collider's x extent. For example, 225 − 221 − 1 = 3. A negative value means
        // the ball reaches below the sampled surface.
        Vector3 p = shu.transform.position;
        return p.magnitude - world.SampleSurfacePointWorld(p).magnitude - shu.collider.bounds.extents.x;
    }

    static string Ground(Shu shu, WorldInstance world)
    {
        // Gap is computed afresh on each call. The cell, contact type, normal and up vector are
        // the values Shu last recorded.
        return "resting " + Gap(shu, world).ToString("F2") + " above the ground on cell " + shu.LastCellIndexOnWorld + ", contact "
            + shu.LastCollisionType + " (normal " + F(shu.LastCollisionNormal) + ", up " + F(shu.LastUpVector) + ")"
            + (shu.IsFrozen ? ", frozen in place" : "");
    }

    static string Follow(Camera camera, Shu shu)
    {
        // Viewport coordinates run from 0 to 1 across the screen, so (0.5, 0.5) means Shu is
        // centred.
        Vector3 seen = camera.WorldToViewportPoint(shu.transform.position);
        // Adding 360 before the modulo maps angles down to -360 into 0 to 360, so -30 prints as
        // 330. The back distance is the camera's negated local z, 20 for the -20 set in Cameras.
        return "pivot at " + camera.transform.root.position + ", turned to " + camera.transform.eulerAngles.z.ToString("F1") + " deg (Shu at "
            + ((shu.LastAngleAroundWorld + 360f) % 360f).ToString("F1") + "), " + (-camera.transform.localPosition.z).ToString("F1")
            + " back; Shu on screen at (" + seen.x.ToString("F2") + ", " + seen.y.ToString("F2") + ")";
    }

    static string Tint(TimeOfDayColouriser tod, Material sky)
    {
        // The tint and hour band are read from TimeOfDayColouriser's statics. The material colours
        // come from the instances given.
        return "tint " + F(TimeOfDayColouriser.TimeTint) + " (hour band " + TimeOfDayColouriser.TimeIndex + "), sprites' _TODColour "
            + F(tod.cutOutSpriteMaterial.GetColor("_TODColour")) + ", sky " + F(sky.GetColor("_AtmosColour"))
            + " over horizon " + F(sky.GetColor("_HorizonColour"));
    }

    static string Music(PlayMakerFSM music)
    {
        string playing = "";
        // Lists every child source that is playing, with its clip name and position. "nothing" is
        // printed when none plays.
        foreach (AudioSource source in music.GetComponentsInChildren<AudioSource>())
        {
            if (source.isPlaying) playing += (playing == "" ? "" : ", ") + source.clip.name + " at " + source.time.ToString("F1") + " s";
        }
        // The hour and day come from two separate GetTime calls.
        return "hour " + TimeController.GetTime().Hour + " of day " + TimeController.GetTime().Day + " -> " + MusicController.targetSong
            + "; music FSM in \"" + music.ActiveStateName + "\", playing " + (playing == "" ? "nothing" : playing);
    }

    // The scene's parts.

    static GameObject Child(GameObject parent, string name)
    {
        // The local position is reset after parenting, so every child starts at its parent's
        // origin.
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    static GameObject Inactive(string name)
    {
        // Deactivated straight away so fields can be set before the object is switched on. In
        // Unity, an inactive object's components do not wake until it is activated.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // A state machine as the PlayMaker editor lays it out: its states with their actions, then its transitions
    // (from, event, to).
    static PlayMakerFSM Fsm(GameObject go, string[] transitions, params object[] states)
    {
        // states is read as a state name followed by that state's actions. For example, ("Idle",
        // "Jam", new SendMessage {...}) makes Idle with no actions and Jam with one. Any other
        // kind of entry fails the string cast.
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        for (int i = 0; i < states.Length; i++)
        {
            int n = 0;
            while (i + 1 + n < states.Length && states[i + 1 + n] is FsmStateAction) n++;
            // The scan counts the actions up to the next non-action entry. That many are copied,
            // and i skips past them.
            FsmStateAction[] actions = new FsmStateAction[n];
            Array.Copy(states, i + 1, actions, 0, n);
            fsm.Fsm.AddState((string)states[i], actions);
            i += n;
        }
        // Transitions are read in triples of from, event and to. A trailing group shorter than
        // three is ignored by the i + 2 bound.
        for (int i = 0; i + 2 < transitions.Length; i += 3) fsm.Fsm.AddTransition(transitions[i], transitions[i + 1], transitions[i + 2]);
        return fsm;
    }

    // ApplicationOptions and the objects beside it. Escape belongs to the quit menu (EscapeToQuitApp); the quick quit
    // key is Q.
    static void AppSetup()
    {
        // The options object is filled while inactive, so the target frame rate, platform and
        // modes are in place when it wakes.
        GameObject app = Inactive("Application Options");
        ApplicationOptions options = app.AddComponent<ApplicationOptions>();
        options.targetFPS = 60;
        options.platform = PlatformType.PCMac;
        options.gameMode = GameMode.Normal;
        options.plantGrowthMode = PlantGrowthMode.Normal;
        app.AddComponent<PerformanceOptions>().targetFPS = 60;
        app.AddComponent<QuitOnKey>().key = KeyCode.Q;
        app.AddComponent<ImmersiveModeInitializer>();
        app.SetActive(true);

        GameObject tutorials = Inactive("Tutorial FSMs");
        // Two separate PlayMakerFSM components on one object: one is handed over as the mobile
        // machine, the other as the PC machine.
        ActivateFSMBasedOnPlatform byPlatform = tutorials.AddComponent<ActivateFSMBasedOnPlatform>();
        byPlatform.fsmMobile = tutorials.AddComponent<PlayMakerFSM>();
        byPlatform.fsmPC = tutorials.AddComponent<PlayMakerFSM>();
        tutorials.SetActive(true);
    }

    // The follow camera: a pivot on the planet's centre turned toward Shu, reaching up to the ground under it,
    // framing it, the camera zooming back along z; the intro camera and the loader that blinds the main one.
    static Camera Cameras()
    {
        // A chain of five nested objects: Pivot, Rotator, Up And Down, Framing, then Main Camera.
        // Each level's component turns or moves its own transform, and the camera sits 20 back
        // along local z.
        GameObject pivot = Inactive("Pivot");
        CameraPlanetSwitcher switcher = pivot.AddComponent<CameraPlanetSwitcher>();
        switcher.camRotate = Child(pivot, "Rotator").AddComponent<CameraRotateWithPlayer>();
        switcher.camExtend = Child(switcher.camRotate.gameObject, "Up And Down").AddComponent<CameraExtendToPlanet>();
        switcher.camFrame = Child(switcher.camExtend.gameObject, "Framing").AddComponent<CameraFramePlayer>();
        GameObject main = Child(switcher.camFrame.gameObject, "Main Camera");
        // Tagged MainCamera so lookups of the main camera find this one rather than the intro or
        // UI camera.
        main.tag = "MainCamera";
        main.transform.localPosition = new Vector3(0f, 0f, -20f);
        Camera camera = main.AddComponent<Camera>();
        main.AddComponent<CameraZoomOnPlayer>();
        switcher.camFrame.cameraRef = camera;
        pivot.SetActive(true);

        GameObject intro = new GameObject("Intro Camera");
        intro.AddComponent<Camera>();
        // The loader is given the intro camera through the GameObject's camera property, read
        // right after the Camera was added.
        new GameObject("The Great Loader").AddComponent<TheGreatLoader>().introCameraRef = intro.camera;
        return camera;
    }

    // Shu above the top of Earth 2, tagged Player, the driver, with its body and its gravity FSM (normal on the ground,
    // doubled from the jump until it touches down); the human input controller made before it, so it reads the input
    // first in each frame.
    static Shu ShuAndController()
    {
        // The controller's object is made first but activated only after Shu, once
        // manualFolkAssignment points at it.
        GameObject input = Inactive("Controller - Ball Human Input");
        input.AddComponent<Entity>().uniqueLabel = "";
        FolkControllerHumanInput controller = input.AddComponent<FolkControllerHumanInput>();

        GameObject go = Inactive("Shu Folk");
        go.tag = "Player";
        // Five above the base radius of 220, so Shu starts in the air and drops.
        go.transform.position = new Vector3(0f, 225f, 0f);
        // Unity's own gravity is switched off, so any pull toward the planet must come from the
        // game's components.
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<SphereCollider>();
        Shu shu = go.AddComponent<Shu>();
        shu.IsDriver = true;
        shu.propertyFile = "Shu";
        shu.propertyFileAirShip = "Shu AirShip";
        shu.jumpEffects = new ParticleSystem[0];
        shu.touchGroundEffect = Child(go, "Dust").AddComponent<ParticleSystem>();
        Host.SetParticleTiming(shu.touchGroundEffect, 0.3f, false, 0.3f, false);
        // The gravity FSM is added to stateMachines, so stateMachines[0] is what Main reads after
        // the jump.
        shu.stateMachines.Add(Fsm(go, new[] { "Rolling", "OnJump", "Jumping", "Jumping", "OnCollision", "Rolling" },
            "Rolling", new ChangeGravMultiplier { newMultiplier = new FsmFloat { Value = 1f } },
            "Jumping", new ChangeGravMultiplier { newMultiplier = new FsmFloat { Value = 2f } }));
        // The body is built while Shu is still inactive. Activation follows once every part is
        // wired.
        shu.myBody = Body(shu);
        go.SetActive(true);
        controller.manualFolkAssignment = shu;
        input.SetActive(true);
        return shu;
    }

    // Shu's body: coloured ball and sprites, eyes, a fly spike, quills on the ball and on the tail (a light body on a
    // spring behind the ball, pushed off and waggled), the tail line.
    static ShuBody Body(Shu shu)
    {
        // Most parts are children of Shu's own object. The tail is a separate root object, so its
        // rigidbody moves apart from the ball.
        GameObject go = shu.gameObject;
        ShuBody body = Child(go, "Body").AddComponent<ShuBody>();
        body.mainBodyColourRenderer = new Renderer[] { Child(go, "Ball").AddComponent<MeshRenderer>() };
        body.mainBodyColourRenderer[0].sharedMaterial = Host.NewMaterial("Shu Skin");
        body.mainBodyColourSprites = new[] { Child(go, "Back").AddComponent<tk2dSprite>() };
        body.secondaryBodyColourSprites = new[] { Child(go, "Belly").AddComponent<tk2dSprite>() };
        body.freckleColourSprites = new[] { Child(go, "Freckles").AddComponent<tk2dSprite>() };
        tk2dSpriteAnimator eyes = Child(go, "Eyes").AddComponent<tk2dSpriteAnimator>();
        // Each eye clip is one frame at 10 fps, with the frame named after the clip plus " 1".
        eyes.clips = Array.ConvertAll(new[] { "Eyes Blink", "Eyes Hide", "Eyes Show" }, c => new tk2dSpriteAnimationClip { name = c, fps = 10f, frames = new[] { c + " 1" } });
        body.eyes = new[] { eyes };
        // The chained assignment gives all four fields the same empty array.
        body.eyeGlints = body.mouth = body.freckles = body.spikes = new tk2dSpriteAnimator[0];
        body.flySpikes = new[] { Child(go, "Fly Spike").AddComponent<tk2dSprite>() };
        body.flySpikes[0].gameObject.SetActive(false);
        body.quillInstance = Quills(go, out body.quillDispersal);
        GameObject tail = Inactive("Tail");
        // The tail starts 3 behind the ball on x, at the spring's maxDistance of 3.
        tail.transform.position = go.transform.position + new Vector3(-3f, 0f, 0f);
        body.tailRB = tail.AddComponent<Rigidbody>();
        body.tailRB.useGravity = false;
        // At mass 0.1 on a spring of 5 tied to Shu's rigidbody, the tail is pulled along behind
        // the ball.
        body.tailRB.mass = 0.1f;
        tail.AddComponent<SphereCollider>().radius = 0.3f;
        SpringJoint spring = tail.AddComponent<SpringJoint>();
        spring.connectedBody = shu.rigidbody;
        spring.spring = 5f;
        spring.maxDistance = 3f;
        // The waggle's tail end is a CustoGravObject added to the tail itself.
        tail.AddComponent<WaggleTail>().tailEnd = tail.AddComponent<CustoGravObject>();
        TailPushFromBody push = tail.AddComponent<TailPushFromBody>();
        push.shuBody = shu;
        push.tailRB = body.tailRB;
        body.tailQuillInstance = Quills(tail, out body.tailQuillDispersal);
        // The quill managers go on the objects that hold the mesh instances, one for the ball and
        // one for the tail.
        body.mainQuillManager = body.quillInstance.gameObject.AddComponent<QuillManager>();
        body.tailQuillManager = body.tailQuillInstance.gameObject.AddComponent<QuillManager>();
        tail.SetActive(true);
        body.tailRenderer = Child(go, "Tail Line").AddComponent<ShuTailRenderer>();
        // The tail line runs through three points: its own anchor on the ball, a mid point at
        // (-1.5, 0.5) from the ball, and the tail body.
        body.tailRenderer.tailAnchor = body.tailRenderer.gameObject;
        body.tailRenderer.tail1 = Child(go, "Tail Mid");
        body.tailRenderer.tail1.transform.localPosition = new Vector3(-1.5f, 0.5f, 0f);
        body.tailRenderer.tail2 = tail;
        body.tailRenderer.tailMaterial = Host.NewMaterial("Tail");
        return body;
    }

    static MeshInstantiator Quills(GameObject parent, out ShuQuillDispersalMB dispersal)
    {
        // Three linked parts: a 4-segment single ring as the quill shape, a dispersal spreading 12
        // of them, and an instantiator drawing the dispersal's mesh.
        GameObject quills = Child(parent, "Quills");
        RingsMB quill = quills.AddComponent<RingsMB>();
        quill.segments = quill.includedSegments = 4;
        quill.rings = 1;
        dispersal = quills.AddComponent<ShuQuillDispersalMB>();
        dispersal.quillSource = quill;
        dispersal.numQuills = 12;
        MeshInstantiator instance = quills.AddComponent<MeshInstantiator>();
        instance.meshProducer = dispersal;
        instance.material = Host.NewMaterial("Quills");
        return instance;
    }

    // The time of day: the tint for the sprite materials by the hour.
    static TimeOfDayColouriser Clock()
    {
        // The times and colours lists pair by index, four hour marks against four colours, so they
        // must stay the same length.
        GameObject go = Inactive("Time Of Day");
        TimeOfDayColouriser tod = go.AddComponent<TimeOfDayColouriser>();
        tod.cutOutSpriteMaterial = Host.NewMaterial("Cut Out Sprite");
        tod.cutOutJitterSpriteMaterial = Host.NewMaterial("Cut Out Jitter Sprite");
        tod.times = new System.Collections.Generic.List<float> { 0f, 6f, 12f, 18f };
        tod.colours = new System.Collections.Generic.List<Color>
        {
            new Color(0.2f, 0.25f, 0.5f), new Color(1f, 0.8f, 0.7f), Color.white, new Color(0.9f, 0.6f, 0.5f)
        };
        go.SetActive(true);
        return tod;
    }

    // The atmosphere colouring the world's sky material by the hour, and the star field (its stars from their pool).
    static Material Sky(Material skyMaterial)
    {
        // The sky and horizon lists have five entries each, and the first entry equals the last in
        // both.
        GameObject go = Inactive("Atmosphere");
        AtmopshereSetup atmosphere = go.AddComponent<AtmopshereSetup>();
        atmosphere.skyMaterial = skyMaterial;
        atmosphere.skyColours = new System.Collections.Generic.List<Color>
        {
            new Color(0.02f, 0.03f, 0.1f), new Color(0.5f, 0.6f, 0.9f), new Color(0.12f, 0.33f, 0.55f), new Color(0.3f, 0.2f, 0.4f), new Color(0.02f, 0.03f, 0.1f)
        };
        atmosphere.horizonColours = new System.Collections.Generic.List<Color>
        {
            new Color(0.05f, 0.05f, 0.15f), new Color(1f, 0.7f, 0.5f), new Color(0.31f, 0.53f, 0.77f), new Color(1f, 0.5f, 0.3f), new Color(0.05f, 0.05f, 0.15f)
        };
        go.SetActive(true);

        GameObject stars = Inactive("RC_Stars");
        // The star field sits at z 200 with 40 stars spread out to a radius of 600. Its stars come
        // from the RC_Stars centre.
        stars.transform.position = new Vector3(0f, 0f, 200f);
        StarryNight night = stars.AddComponent<StarryNight>();
        night.numOfStars = 40;
        night.starFieldRadiusMax = 600f;
        stars.SetActive(true);
        return skyMaterial;
    }

    // The sound pond on the far side of Earth 2: its orchestra, singer and aura (the music asks whether Shu is near).
    static SoundPondJamSession SoundPond()
    {
        // Placed at -222, just past the base radius below the centre, on the side opposite Shu's
        // start. The sphere is a trigger, so it reports overlaps without blocking.
        GameObject pond = Inactive("Sound Pond");
        pond.transform.position = new Vector3(0f, -222f, 0f);
        pond.AddComponent<SphereCollider>().isTrigger = true;
        SoundPondJamSession jam = pond.AddComponent<SoundPondJamSession>();
        GameObject band = Child(pond, "Orchestra");
        jam.orchestra = band.AddComponent<SoundPondOrchestra>();
        jam.orchestra.numOfPerformers = new[] { Source(band, "Pond Drums", 8f), Source(band, "Pond Bass", 8f), Source(band, "Pond Flute", 8f) };
        GameObject voice = Child(pond, "Singer");
        // Four sources with empty clip names are added before the singer component. The singer is
        // given four one-second notes.
        for (int i = 0; i < 4; i++) Source(voice, "", 1f);
        jam.singer = voice.AddComponent<SoundPondSinger>();
        jam.singer.notes = new[] { Host.NewAudioClip("C", 1f), Host.NewAudioClip("D", 1f), Host.NewAudioClip("E", 1f), Host.NewAudioClip("G", 1f) };
        GameObject aura = Child(pond, "Aura");
        jam.aura = aura.AddComponent<SoundPondAura>();
        jam.aura.aura = aura.AddComponent<tk2dSprite>();
        // One transition: "Start Sound Pond" moves Idle to Jam, which sends StartGame.
        Fsm(pond, new[] { "Idle", "Start Sound Pond", "Jam" }, "Idle", "Jam", new SendMessage { methodName = "StartGame" });
        pond.SetActive(true);
        return jam;
    }

    static AudioSource Source(GameObject go, string clip, float seconds)
    {
        // playOnAwake is off, so a source stays silent until an action starts it.
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = Host.NewAudioClip(clip, seconds);
        return source;
    }

    // The music: its songs as children, its FSM fading out the playing song and asking MusicController (by message)
    // which to start, MusicTODSelector choosing by the hour.
    static PlayMakerFSM Music(SoundPondJamSession pond)
    {
        // Four songs, each on its own child object with a source named after its clip: a 4-second
        // intro and three 30-second songs.
        GameObject music = Inactive("Music");
        AudioSource intro = Source(Child(music, "Planet Intro"), "Planet Intro", 4f);
        AudioSource day = Source(Child(music, "Planet Music"), "Planet Music", 30f);
        AudioSource alt = Source(Child(music, "Planet Alt Music"), "Planet Alt Music", 30f);
        AudioSource night = Source(Child(music, "Night Music"), "Night Music", 30f);
        // Every song state and Silence go to Fade Out on "Transition Music". FINISHED moves Fade
        // Out to Choose. Choose then leaves on one of four start events.
        string[] transitions =
        {
            "Silence", "Transition Music", "Fade Out", "Planet", "Transition Music", "Fade Out", "Planet Alt", "Transition Music", "Fade Out",
            "Night", "Transition Music", "Fade Out", "Sound Pond", "Transition Music", "Fade Out", "Fade Out", "FINISHED", "Choose",
            "Choose", "Start Planet Music", "Planet", "Choose", "Start Planet Alt Music", "Planet Alt",
            "Choose", "Start Planet Night Music", "Night", "Choose", "Start Sound Pond", "Sound Pond"
        };
        // Fade Out stops the day, alt and night songs over one second. The intro is not stopped.
        // Night plays without the intro, and Sound Pond has no actions.
        PlayMakerFSM fsm = Fsm(music, transitions, "Silence",
            "Fade Out", new StopSong { song = day, fadeTime = 1f }, new StopSong { song = alt, fadeTime = 1f }, new StopSong { song = night, fadeTime = 1f },
            "Choose", new SendMessage { methodName = "TransitionMusic" },
            "Planet", new PlaySong { songIntro = intro, song = day },
            "Planet Alt", new PlaySong { songIntro = intro, song = alt },
            "Night", new PlaySong { song = night },
            "Sound Pond");
        music.AddComponent<MusicController>().masterVolume = 0.8f;
        music.AddComponent<MusicTODSelector>().sp = pond;
        music.SetActive(true);
        return fsm;
    }

    // The meteorite: its spawner counting down a game hour, its FSM landing it when the crash effect plays, the
    // planter sowing land plants around the rock, which grants a power to Shu if touched.
    static MeteoriteLanded Meteorite()
    {
        GameObject rock = Inactive("Meteorite Rock");
        // The rock component comes first with a sink depth of 3. The trigger is set on the rock's
        // box collider, so touching it reports an overlap.
        MeteoriteLanded landed = rock.AddComponent<MeteoriteLanded>();
        landed.sinkDepth = 3f;
        rock.AddComponent<MeteoriteGrantPowers>().GetComponent<BoxCollider>().isTrigger = true;
        rock.SetActive(true);

        GameObject go = Inactive("Meteorite");
        MeteoritePlanter planter = go.AddComponent<MeteoritePlanter>();
        // The planter's three names fall within Land Plant 01 to 90, the names the world defaults
        // list.
        planter.landPlants = new[] { "Land Plant 03", "Land Plant 17", "Land Plant 42" };
        planter.mLanded = landed;
        MeteoriteSpawner spawner = go.AddComponent<MeteoriteSpawner>();
        // Minimum and maximum are both 1, so the countdown is exactly one game hour.
        spawner.simHoursToCrashMin = spawner.simHoursToCrashMax = 1f;
        spawner.planter = planter;
        // The crash-effect event moves Waiting to Land, which runs MeteoriteLandNow with the
        // planter. FINISHED returns it to Waiting.
        Fsm(go, new[] { "Waiting", "Play Meteorite Crash Effect", "Land", "Land", "FINISHED", "Waiting" },
            "Waiting", "Land", new MeteoriteLandNow { planter = planter });
        go.SetActive(true);
        return landed;
    }

    // The events, made once Earth 2 is registered (they look it up as they start): Na, the meteorite person, arriving
    // with a crash; meteorites Na sells, due by the save data.
    static void Events(WorldInstance earth, out GameObject na, out GameObject crash)
    {
        // Na gets a sphere collider of radius 2 and a dialogue menu. Na stays inactive until an
        // event shows it.
        na = Inactive("Na");
        na.AddComponent<SphereCollider>().radius = 2f;
        na.AddComponent<ShowDialogueMenu>();
        crash = Inactive("Crash Effect");
        GameObject go = Inactive("Events");
        MeteoritePersonIntialEvent arrival = go.AddComponent<MeteoritePersonIntialEvent>();
        arrival.meteoritePersonObject = na;
        arrival.crashEffectObject = crash;
        // Both events share one crash effect object. Only the meteorite event is handed the world.
        MeteoriteEvent sold = go.AddComponent<MeteoriteEvent>();
        sold.world = earth;
        sold.crashEffectObject = crash;
        // The manager holds the events in order: arrival first, then the meteorite event.
        go.AddComponent<ShuEventManager>().Events = new ShuEvent[] { arrival, sold };
        go.SetActive(true);
    }

    // The UI under its root: the UI camera and language, the start flow, the quit menu, the tutorials, the Shu cam,
    // the meteorite powers' screen flash, the PC cursor and the debug menu's buttons.
    class Ui
    {
        /// <summary>
        /// The handles Main reads or clicks: buttons, the quit panel, the powers FSM, the tutorial
        /// FSMs and the Shu cam.
        /// </summary>
        public GameObject start, quitMenu, water, addHours;
        public PlayMakerFSM powers;
        public PlayMakerFSM[] hints;
        public Camera shuCam;
    }

    static Ui UI(Shu shu)
    {
        Ui ui = new Ui();
        // Localization is made outside the UI root and is active at once, before the root that
        // selects a language.
        new GameObject("Localization").AddComponent<Localization>();
        GameObject root = Inactive("UI Root");
        UIRoot uiRoot = root.AddComponent<UIRoot>();
        root.AddComponent<LocalisationSelectLanguage>();
        GameObject uiCamera = Child(root, "UI Camera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();

        // The start flow: the intro holds Shu still; the start button shows the in-game UI and gives Shu control.
        Fsm(Child(root, "Game Flow"), new[] { "Intro", "Show In Game UI", "In Game" },
            "Intro", new ShuChangeGameState { newInputMode = GameState.InputMode.NoControl },
            "In Game", new ShuChangeGameState { newInputMode = GameState.InputMode.ShuControl });
        // The start button carries both an NGUI button and the game's start handler.
        // NGUIHost.Click delivers the click to this object.
        ui.start = Child(root, "Start Button");
        ui.start.AddComponent<UIButton>();
        ui.start.AddComponent<NGUIButtonStartGame>();

        // The quit menu: Escape shows it (paused), Escape again or "No" hides it, "Yes" quits.
        GameObject quit = Child(root, "Quit Menu");
        quit.AddComponent<UIPanel>();
        EscapeToQuitApp quitApp = quit.AddComponent<EscapeToQuitApp>();
        // The chained assignment stores the same Quit Components object as the menu's parts and in
        // ui.quitMenu. Main reads its activeSelf.
        quitApp.menuComponents = ui.quitMenu = Child(quit, "Quit Components");
        quitApp.yesButton = Child(ui.quitMenu, "Yes").AddComponent<UIButton>();
        quitApp.noButton = Child(ui.quitMenu, "No").AddComponent<UIButton>();
        quitApp.sound = quit.AddComponent<AudioSource>();
        quitApp.sound.clip = Host.NewAudioClip("Menu Open", 0.5f);

        // The tutorials for the input type: the PC hints (roll, jump, shake, eat).
        GameObject pc = Child(root, "PC Tutorials");
        // The PC tutorials object is switched off on its own. The hint objects are children of the
        // root, not of it.
        pc.SetActive(false);
        PCTutorials tutorials = pc.AddComponent<PCTutorials>();
        tutorials.rollingObj = Hint(root, "Roll Hint", "OnShowTutorialRight", "OnShowTutorialLeft");
        tutorials.jumpingObj = Hint(root, "Jump Hint", "OnShowTutorial");
        tutorials.shakingObj = Hint(root, "Shake Hint", "OnShowTutorial");
        tutorials.eatingObj = Hint(root, "Eat Hint", "OnShowTutorial");
        // Each hint's FSM is collected in order: roll, jump, shake, eat. Main prints each one's
        // state.
        ui.hints = Array.ConvertAll(new[] { tutorials.rollingObj, tutorials.jumpingObj, tutorials.shakingObj, tutorials.eatingObj }, h => h.GetComponent<PlayMakerFSM>());
        TutorialManager manager = Child(root, "Tutorial Manager").AddComponent<TutorialManager>();
        manager.pcTutorials = pc;
        manager.gestureTutorials = Child(root, "Gesture Tutorials");
        manager.pcTutorialsGenericJoystick = Child(root, "Joystick Tutorials");
        manager.pcTutorialsXBOXController = Child(root, "XBOX Tutorials");

        // The Shu cam: a thumbnail camera in a corner, shown with the camera touch controls.
        GameObject shuCam = Inactive("Shu Cam");
        // The Shu cam is a root object outside the UI, made inactive until its components are
        // wired.
        ui.shuCam = shuCam.AddComponent<Camera>();
        shuCam.AddComponent<CameraPositionShuCam>();
        shuCam.AddComponent<CameraShowHideShuCam>().cameraRef = ui.shuCam;
        shuCam.SetActive(true);

        // The meteorite powers: the flash, then the power (by message), and after its game hours the power down.
        GameObject fill = Child(root, "Screen Fill");
        fill.AddComponent<UISprite>();
        GameObject powers = Child(root, "Meteorite Powers");
        powers.AddComponent<MeteoritePowersForShu>().myShu = shu;
        powers.AddComponent<MeteoriteScreenFlashPowerUp>().screenFillObj = fill;
        powers.AddComponent<MeteoriteScreenFlashPowerDown>().screenFillObj = fill;
        // The cycle runs Idle, then ShuGrantPower to the up flash, MeteoriteOKToGrantPower to
        // Powered, ShuPowerDown to the down flash, MeteoriteOKToPowerDown to Power Down, and
        // FINISHED back to Idle.
        ui.powers = Fsm(powers, new[]
            {
                "Idle", "ShuGrantPower", "Power Up Flash", "Power Up Flash", "MeteoriteOKToGrantPower", "Powered",
                "Powered", "ShuPowerDown", "Power Down Flash", "Power Down Flash", "MeteoriteOKToPowerDown", "Power Down", "Power Down", "FINISHED", "Idle"
            },
            "Idle", "Power Up Flash", new SendMessage { methodName = "SetTheSkyAblaze" }, "Powered", new SendMessage { methodName = "GrantPowers" },
            "Power Down Flash", new SendMessage { methodName = "RemovePowerScreenEffect" }, "Power Down", new SendMessage { methodName = "ResetProperties" });

        // The PC cursor and the debug menu's garden and clock buttons.
        GameObject cursor = Child(root, "Cursor");
        // The cursor is given its own sprite and the UI root.
        ManageCursor manageCursor = cursor.AddComponent<ManageCursor>();
        manageCursor.cursorSprite = cursor.AddComponent<UISprite>();
        manageCursor.root = uiRoot;
        Child(root, "Make Garden Huge").AddComponent<DebugMakeGardenHuge>();
        Child(root, "Reset Garden").AddComponent<NGUIButtonResetGarden>();
        ui.water = Child(root, "Water World");
        ui.water.AddComponent<DebugWaterWorld>();
        ui.addHours = Child(root, "Add 7 Hours");
        // 7 × 3600 = 25200 seconds, the seven hours the button adds.
        ui.addHours.AddComponent<DebugAddTime>().timeInSeconds = 7 * 3600;
        root.SetActive(true);
        return ui;
    }

    // A hint's FSM: hidden until a show event, hidden again by "OnHideTutorial".
    static GameObject Hint(GameObject root, string name, params string[] shows)
    {
        // For each show event there are two transitions: Hidden to a state named after the event,
        // and that state back to Hidden on "OnHideTutorial". The states list holds names only, so
        // no state has actions.
        GameObject go = Child(root, name);
        // Six strings per show event, two transitions of three. The roll hint's two events give 12
        // strings and four transitions.
        string[] transitions = new string[shows.Length * 6];
        object[] states = new object[shows.Length + 1];
        states[0] = "Hidden";
        for (int i = 0; i < shows.Length; i++)
        {
            Array.Copy(new[] { "Hidden", shows[i], shows[i], shows[i], "OnHideTutorial", "Hidden" }, 0, transitions, 6 * i, 6);
            states[i + 1] = shows[i];
        }
        Fsm(go, transitions, states);
        return go;
    }

    static void RecyclingCentres(GameObject earth2)
    {
        // Fifteen centres in all: Earth 2, sprout, stasis seeds, eight soil sounds, three plant
        // parts and the stars.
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
        // The meshed root's branch instantiator is a child, given a single trunk material.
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
        // The glow is a child of the bloom, so it appears and hides with the bloom.
        budFlower.flowerGlowSprite = new[] { Child(budFlower.bloomObj, "Glow").AddComponent<SpriteRelativeScaler>() };
        budFlower.mySphereCollider = flower.AddComponent<SphereCollider>();
        Centre("RC_PlantBudFlower_01_Simple", flower);

        // The stars: sized, tinted, twinkling sprites.
        GameObject star = Host.NewPrefab("Star");
        star.AddComponent<tk2dSprite>();
        star.AddComponent<StarRandomSize>();
        star.AddComponent<StarRandomTint>();
        star.AddComponent<TwinklyStarsAlpha>().maxAlpha = 1f;
        Centre("RC_Stars", star);
    }

    static void Centre(string rcName, GameObject prefab)
    {
        RecyclingCentre centre = new GameObject(rcName).AddComponent<RecyclingCentre>();
        // Earth 2 already carries a RecycleableItem from Earth2Prefab. The other prefabs arrive
        // without one.
        centre.prefab = prefab.GetComponent<RecycleableItem>() ?? prefab.AddComponent<RecycleableItem>();
    }

    // The world prefab: terrain description and noise, the default garden, sky and water, built in the editor by
    // the builder's check boxes.
    static GameObject Earth2Prefab()
    {
        // Built in code as the editor would leave it. Host.EditorUpdate at the end runs the
        // builder over it.
        GameObject world = Host.NewPrefab("Earth 2");
        world.AddComponent<RecycleableItem>();
        NoiseModuleComponent noise = world.AddComponent<NoiseModuleComponent>();
        noise.frequency = 0.02;
        noise.octaves = 4;
        WorldBaseTerrainDescription terrain = world.AddComponent<WorldBaseTerrainDescription>();
        terrain.noiseModuleComponent = noise;
        terrain.baseRadius = 220f;
        terrain.seed = 1963;
        // Water at 219.7 sits just under the base radius of 220, so ground near that height meets
        // water where the noise dips.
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
        // Both fields refer to one array, so a change to one list shows in the other.
        defaults.stasisSeedPlantNames = defaults.preplantedPlantNames;

        WorldInstance wi = world.AddComponent<WorldInstance>();
        wi.worldName = "Earth 2";
        wi.terrainDescription = terrain;
        wi.myDefaults = defaults;
        // With this flag set, a world with no save file starts from the defaults' garden, which
        // the first garden line reports.
        wi.defaultGardenIfNotLoaded = true;

        wi.skyMaker = Child(world, "Sky").AddComponent<WorldSkyInstantiator>();
        wi.skyMaker.material = Host.NewMaterial("Sky");
        // The fill rings have radius water level − 20 = 199.7 and thickness 20. The top rings have
        // radius 218.7 and thickness 1. The foreground pair sits at z -1 and -1.1, the background
        // pair at 100 and 100.1.
        wi.waterFGFill = Water(world, "Water FG Fill", terrain.waterLevel - 20f, 20f, -1f);
        wi.waterFGTop = Water(world, "Water FG Top", terrain.waterLevel - 1f, 1f, -1.1f);
        wi.waterBGFill = Water(world, "Water BG Fill", terrain.waterLevel - 20f, 20f, 100f);
        wi.waterBGTop = Water(world, "Water BG Top", terrain.waterLevel - 1f, 1f, 100.1f);

        WorldInstanceInEditorBuilderThingy builder = world.AddComponent<WorldInstanceInEditorBuilderThingy>();
        // Every rebuild flag is set, so the editor update builds cells, sky, water and both kinds
        // of collision.
        builder.RebuildCells = builder.RebuildSky = builder.RebuildWater = true;
        builder.Rebuild2DCollision = builder.Rebuild3DCollision = true;
        Host.EditorUpdate(world);
        return world;
    }

    static MeshInstantiator Water(GameObject world, string name, float radius, float thickness, float z)
    {
        // The z offset is set on the ring's own child object and orders the ring in depth against
        // the world.
        GameObject water = Child(world, name);
        water.transform.localPosition = new Vector3(0f, 0f, z);
        RingsMB rings = water.AddComponent<RingsMB>();
        // 240 segments, all included, make a full single ring of the given radius and thickness,
        // drawn by the instantiator with a material of the same name.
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
