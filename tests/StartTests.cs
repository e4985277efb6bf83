/*
 * Checks start-up. One test builds the options object, the cameras, the loader and the cursor,
 * starts a world through the WorldTests helpers, and then checks frame rate, sleep, the platform
 * FSM choice, input type, cursor placement, camera blinding and the quit key. Two further tests
 * create WorldCellLoadingTicket objects and step frames to see the order in which the
 * LoadingManager serves them and when it stops blocking. Each test begins with
 * WorldTests.ResetScene, after which the scene contains a LoadingManager to find.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// The start and the app setup: options, loading tickets, the quit key.
public class StartTests
{
    [Fact]
    public void StartSceneAppliesTheOptionsServesTheWorldTicketAndQuitsOnTheKey()
    {
        WorldTests.ResetScene();
        Host.SetScreen(1920, 1080);
        GameObject app = new GameObject("Application Options");
        app.SetActive(false);
        ApplicationOptions options = app.AddComponent<ApplicationOptions>();
        options.targetFPS = 30;
        options.platform = PlatformType.PCMac;
        options.startingUniverseRhythm = 0.5f;
        app.AddComponent<PerformanceOptions>().targetFPS = 30;
        app.AddComponent<QuitOnKey>();
        app.AddComponent<ImmersiveModeInitializer>();
        // Two FSMs on one object; the editor lists enable the mobile FSM and disable the PC one,
        // and the test expects exactly that result even though the platform is PCMac.
        PlayMakerFSM mobile = app.AddComponent<PlayMakerFSM>(), pc = app.AddComponent<PlayMakerFSM>();
        ActivateFSMBasedOnPlatform byPlatform = app.AddComponent<ActivateFSMBasedOnPlatform>();
        byPlatform.fsmMobile = mobile;
        byPlatform.fsmPC = pc;
        PlatformComponentSelection selection = app.AddComponent<PlatformComponentSelection>();
        selection.editorEnable.Add(mobile);
        selection.editorDisable.Add(pc);
        app.SetActive(true);
        GameObject mainCamera = new GameObject("Main Camera"), intro = new GameObject("Intro Camera");
        mainCamera.tag = "MainCamera";
        // Blinding sets this camera's mask to 0, and unblinding must restore the original 5.
        mainCamera.AddComponent<Camera>().cullingMask = 5;
        intro.AddComponent<Camera>();
        GameObject loader = new GameObject("Loader");
        loader.AddComponent<TheGreatLoader>().introCameraRef = intro.camera;
        GameObject root = new GameObject("UI Root"), cursor = new GameObject("Cursor");
        cursor.transform.parent = root.transform;
        cursor.AddComponent<UISprite>();
        ManageCursor manageCursor = cursor.AddComponent<ManageCursor>();
        manageCursor.cursorSprite = cursor.GetComponent<UISprite>();
        manageCursor.root = root.AddComponent<UIRoot>();
        Host.MousePosition = new Vector3(540f, 270f, 0f);

        WorldInstance earth = WorldTests.StartWorld(WorldTests.WorldPrefab("Earth 2", 10f, 9.9f));
        // One frame per cell of the world.
        Host.Frames(earth.NumCells);

        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.True(Application.runInBackground);
        Assert.Equal(0.5f, Universe.Rhythm);
        Assert.Contains("Input type set to Keyboard", Host.Log);
        Assert.False(pc.enabled);
        Assert.True(mobile.enabled);
        Assert.False(Screen.showCursor);
        Assert.True(Screen.lockCursor);
        Assert.Equal(new Vector3(1024f, 512f, 0f), cursor.transform.localPosition);
        Assert.Same(earth, Universe.FindWorldByName("Earth 2"));

        // With an Xbox 360 controller among the joystick names, the next frame sets the input type
        // to XBoxController.
        Host.JoystickNames = new[] { "Generic USB Joystick", "Controller (Xbox 360 For Windows)" };
        loader.SendMessage("MakeCameraBlind", true);
        Host.Frame();
        Assert.Equal(InputType.XBoxController, ApplicationOptions.InputType);
        Assert.Equal(0, mainCamera.camera.cullingMask);
        loader.SendMessage("MakeCameraBlind", false);
        Assert.Equal(5, mainCamera.camera.cullingMask);

        // Holding Escape for a frame does not quit; releasing it does, and by then the world's
        // .worldstatus file exists in the persistent data path.
        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Assert.False(Host.QuitRequested);
        Host.KeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.QuitRequested);
        Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/Earth 2.worldstatus"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LoadingTicketsAreServedOneAtATimeLowestPriorityFirst()
    {
        WorldTests.ResetScene();
        WorldCellLoadingTicket[] tickets = new WorldCellLoadingTicket[3];
        // Ticket i gets cell index priorities[i], so ticket 1 (index 0) is served first, then
        // ticket 2 (index 2), then ticket 0 (index 5).
        int[] priorities = { 5, 0, 2 };
        for (int i = 0; i < 3; i++)
        {
            WorldCell cell = new GameObject("Cell").AddComponent<WorldCell>();
            cell.CellIndex = priorities[i];
            tickets[i] = new WorldCellLoadingTicket(cell);
            tickets[i].InitTicket();
        }
        LoadingManager manager = Object.FindObjectOfType<LoadingManager>();
        // The manager blocks while the tickets are waiting.
        Assert.True(manager.ShouldBeBlocking);

        Host.Frames(2);
        Assert.Equal(new[] { LoadingTicketStatus.Waiting, LoadingTicketStatus.Loading, LoadingTicketStatus.Waiting },
            System.Array.ConvertAll(tickets, t => t.Status));
        Assert.True(manager.ShouldBeBlocking);

        tickets[1].DoneLoading();
        Host.Frame();
        Assert.Equal(LoadingTicketStatus.Loading, tickets[2].Status);
        Assert.Equal(LoadingTicketStatus.Waiting, tickets[0].Status);
        // Once ticket 1 is done, blocking drops even though ticket 2 is still loading and ticket 0
        // is still waiting.
        Assert.False(manager.ShouldBeBlocking);

        // A ticket finishing out of turn is reported, and the slot frees anyway.
        tickets[0].DoneLoading();
        Assert.Single(Host.Errors);
        Host.Frame();
        Assert.Equal(LoadingTicketStatus.Loading, tickets[0].Status);
    }

    [Fact]
    public void BlockingDropsWhenTheLastBlockingTicketFinishes()
    {
        WorldTests.ResetScene();
        // A single ticket on a cell left at its default index.
        WorldCellLoadingTicket ticket = new WorldCellLoadingTicket(new GameObject("Cell").AddComponent<WorldCell>());
        ticket.InitTicket();
        Host.Frame();
        ticket.DoneLoading();
        Host.Frame();
        Assert.False(Object.FindObjectOfType<LoadingManager>().ShouldBeBlocking);
    }
}
