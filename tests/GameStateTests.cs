/*
 * Three facts build small scenes by hand and drive them with frames, clicks, key presses, trigger
 * contacts and accelerometer readings. The scenes use PlayMaker FSMs with ShuChangeGameState or
 * SendMessage actions, NGUI buttons, the quit menu, meteorite powers and application options. Each
 * fact then checks static game-wide values (GameState.inputMode, shuCurrentPower, uiTouchMode and
 * ApplicationOptions.InputType) and the components that react to them. These values are static, so
 * each test writes back ShuControl, a rate of 288, TouchCharge or Keyboard at its end. The next
 * test then starts from those values.
 */
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// GameState's modes as the game sets them (FSM actions, the quit menu, meteorite powers, the app options) and the
// scripts that follow them.
public class GameStateTests
{
    [Fact]
    public void StartButtonGivesShuControlAndTheQuitMenuTakesItAndGivesItBack()
    {
        Host.Reset();
        EventTestScene.Clear();
        new GameObject("UI Camera").AddComponent<UICamera>();
        // Objects from TestScene.Inactive get their components and FSM states before SetActive, so
        // everything is configured before it wakes.
        GameObject flow = TestScene.Inactive("Game Flow");
        PlayMakerFSM fsm = flow.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Intro", new HutongGames.PlayMaker.Actions.ShuChangeGameState { newInputMode = GameState.InputMode.NoControl });
        fsm.Fsm.AddState("In Game", new HutongGames.PlayMaker.Actions.ShuChangeGameState { newInputMode = GameState.InputMode.ShuControl });
        // "Show In Game UI" moves the flow from Intro, which sets NoControl, to In Game, which
        // sets ShuControl; the test expects the start button click to raise this event.
        fsm.Fsm.AddTransition("Intro", "Show In Game UI", "In Game");
        flow.SetActive(true);
        GameObject start = new GameObject("Start Button");
        start.AddComponent<NGUIButtonStartGame>();
        GameObject eat = new GameObject("Eat Button", typeof(UIButton));
        eat.AddComponent<DisableNGUIEventsBasedOnGameState>();
        Shu shu = EventTestScene.Shu(new Vector3(0f, 40f, 0f));
        GameObject input = TestScene.Inactive("Human Input");
        input.AddComponent<Entity>().uniqueLabel = "";
        // manualFolkAssignment binds this human input to the test's Shu, which is how the
        // Horizontal axis reaches shu.Control_HorizontalAxis.
        input.AddComponent<FolkControllerHumanInput>().manualFolkAssignment = shu;
        input.SetActive(true);

        GameObject quit = TestScene.Inactive("Quit Menu");
        quit.AddComponent<UIPanel>();
        EscapeToQuitApp quitApp = quit.AddComponent<EscapeToQuitApp>();
        quitApp.menuComponents = new GameObject("Quit Components");
        quitApp.menuComponents.transform.parent = quit.transform;
        quitApp.yesButton = new GameObject("Yes", typeof(UIButton)).GetComponent<UIButton>();
        quitApp.noButton = new GameObject("No", typeof(UIButton)).GetComponent<UIButton>();
        quitApp.yesButton.transform.parent = quitApp.noButton.transform.parent = quitApp.menuComponents.transform;
        quitApp.sound = quit.AddComponent<AudioSource>();
        quitApp.sound.clip = Host.NewAudioClip("Menu Open", 0.5f);
        quit.SetActive(true);
        // Two frames let the FSM enter Intro and every component start before the first checks.
        Host.Frames(2);

        Assert.Equal(GameState.InputMode.NoControl, GameState.inputMode);
        // Under NoControl the eat button's events are disabled, so Click reports that nothing
        // handled it.
        Assert.False(NGUIHost.Click(eat));
        Host.RunSeconds(0.5f);
        NGUIHost.Click(start);
        Host.Frame();
        Assert.Equal(GameState.InputMode.ShuControl, GameState.inputMode);
        Assert.True(NGUIHost.Click(eat));
        Host.SetAxis("Horizontal", 1f);
        Host.Frame();
        // Under ShuControl, a Horizontal axis of 1 reaches Shu after a single frame.
        Assert.Equal(1f, shu.Control_HorizontalAxis);

        // Escape opens the quit menu, pauses and takes the controls; Escape again gives them back.
        TestScene.Press(KeyCode.Escape);
        Assert.True(quit.GetComponent<UIPanel>().enabled);
        Assert.True(quitApp.menuComponents.activeSelf);
        Assert.True(quitApp.sound.isPlaying);
        Assert.Equal(GameState.InputMode.MenuControl, GameState.inputMode);
        Assert.Equal(0f, Time.timeScale);
        // The axis is still held at 1, yet Shu reads 0 while the menu holds control; after the
        // second Escape it reads 1 again with no new input.
        Assert.Equal(0f, shu.Control_HorizontalAxis);
        TestScene.Press(KeyCode.Escape);
        Assert.False(quitApp.menuComponents.activeSelf);
        Assert.Equal(GameState.InputMode.ShuControl, GameState.inputMode);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, shu.Control_HorizontalAxis);

        // "No" closes it too; "Yes" quits.
        TestScene.Press(KeyCode.Escape);
        // The No button still answers a click while timeScale is 0 and the mode is MenuControl.
        Assert.True(NGUIHost.Click(quitApp.noButton.gameObject));
        Assert.False(quitApp.menuComponents.activeSelf);
        Assert.Equal(GameState.InputMode.ShuControl, GameState.inputMode);
        Assert.False(Host.QuitRequested);
        TestScene.Press(KeyCode.Escape);
        NGUIHost.Click(quitApp.yesButton.gameObject);
        // Only the Yes button sets QuitRequested; No left it false.
        Assert.True(Host.QuitRequested);
        // The mode is written back to ShuControl after the quit so the next test does not inherit
        // the menu's mode.
        GameState.inputMode = GameState.InputMode.ShuControl;
    }

    [Fact]
    public void ShuCamShowsOnlyWhileShuHasNoPower()
    {
        Host.Reset();
        EventTestScene.Clear();
        GameState.inputMode = GameState.InputMode.ShuControl;
        // Nothing in the game's code selects this touch mode; the test starts in it.
        GameState.uiTouchMode = GameState.UITouchMode.CameraTouchControls;
        Shu shu = EventTestScene.Shu(new Vector3(0f, 40f, 0f));
        GameObject powers = TestScene.Inactive("Meteorite Powers");
        powers.AddComponent<MeteoritePowersForShu>().myShu = shu;
        // testPower 1 picks the power to grant, and the test expects that power to be Bigness.
        powers.GetComponent<MeteoritePowersForShu>().testPower = 1;
        PlayMakerFSM fsm = powers.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Idle");
        // The FSM states reach MeteoritePowersForShu only by method name through SendMessage, so
        // renaming GrantPowers or ResetProperties would silently break this chain.
        fsm.Fsm.AddState("Powered", new SendMessage { methodName = "GrantPowers" });
        fsm.Fsm.AddState("Power Down", new SendMessage { methodName = "ResetProperties" });
        fsm.Fsm.AddTransition("Idle", "ShuGrantPower", "Powered");
        fsm.Fsm.AddTransition("Powered", "ShuPowerDown", "Power Down");
        // FINISHED returns Power Down to Idle, so the FSM can take another ShuGrantPower later.
        fsm.Fsm.AddTransition("Power Down", "FINISHED", "Idle");
        powers.SetActive(true);
        GameObject meteorite = TestScene.Inactive("Powered Meteorite");
        meteorite.AddComponent<BoxCollider>().isTrigger = true;
        meteorite.AddComponent<MeteoriteGrantPowers>();
        meteorite.SetActive(true);
        GameObject shuCam = TestScene.Inactive("Shu Cam");
        shuCam.AddComponent<CameraShowHideShuCam>().cameraRef = shuCam.AddComponent<Camera>();
        shuCam.SetActive(true);
        // At rate 1 the clock barely moves in a few frames, so only the jump below can end the
        // power.
        TimeController.SetTimeRate(1);
        Host.Frames(2);
        Assert.True(shuCam.camera.enabled);

        // Shu's object entering the trigger collider should fire ShuGrantPower through
        // MeteoriteGrantPowers; one frame later the power is set and the Shu cam is hidden.
        Host.Trigger("Enter", meteorite, shu.gameObject);
        Host.Frame();
        Assert.Equal(GameState.ShuCurrentPower.Bigness, GameState.shuCurrentPower);
        Assert.False(shuCam.camera.enabled);
        // The clock jumps forward by 6 × 3600 = 21600 at once. Two frames later the power is back
        // to None and the cam shows again.
        TimeController.Add(6 * 3600);
        Host.Frames(2);
        Assert.Equal(GameState.ShuCurrentPower.None, GameState.shuCurrentPower);
        Assert.True(shuCam.camera.enabled);
        TimeController.SetTimeRate(288);
        GameState.uiTouchMode = GameState.UITouchMode.TouchCharge;
    }

    [Fact]
    public void MobilePlatformGetsTheGestureTutorialsWhichTeachTilting()
    {
        Host.Reset();
        Shu shu = MenuTests.ShuOnEarth();
        GameObject app = TestScene.Inactive("Application Options");
        // The Mobile platform is expected to set ApplicationOptions.InputType to Mobile, which is
        // what TutorialManager chooses by.
        app.AddComponent<ApplicationOptions>().platform = PlatformType.Mobile;
        app.SetActive(true);

        GameObject tilt = TestScene.Inactive("Tilt Hint");
        PlayMakerFSM hint = tilt.AddComponent<PlayMakerFSM>();
        hint.Fsm.AddState("Hidden");
        hint.Fsm.AddState("Right");
        hint.Fsm.AddTransition("Hidden", "OnShowGestureRight", "Right");
        hint.Fsm.AddTransition("Right", "OnHideGesture", "Hidden");
        tilt.SetActive(true);
        GameObject gestures = TestScene.Inactive("Gesture Tutorials");
        GestureTutorials tutorials = gestures.AddComponent<GestureTutorials>();
        tutorials.tiltToRollObj = tilt;
        tutorials.shakeToPlantObj = new GameObject("Shake Hint", typeof(PlayMakerFSM));
        GameObject manager = new GameObject("Tutorial Manager");
        TutorialManager byInput = manager.AddComponent<TutorialManager>();
        byInput.gestureTutorials = gestures;
        byInput.pcTutorials = new GameObject("PC Tutorials");
        byInput.pcTutorialsGenericJoystick = new GameObject("Joystick Tutorials");
        byInput.pcTutorialsXBOXController = new GameObject("XBOX Tutorials");
        // One frame lets TutorialManager switch on the gesture tutorials and switch off all three
        // PC tutorial sets.
        Host.Frame();

        Assert.Equal(InputType.Mobile, ApplicationOptions.InputType);
        Assert.True(gestures.activeSelf);
        Assert.False(byInput.pcTutorials.activeSelf || byInput.pcTutorialsGenericJoystick.activeSelf || byInput.pcTutorialsXBOXController.activeSelf);
        // After six simulated seconds the tilt hint should have received OnShowGestureRight.
        Host.RunSeconds(6f);
        Assert.Equal("Right", hint.ActiveStateName);

        // The device tilted 20 degrees one way, then the other.
        float s = Mathf.Sin(20f * Mathf.Deg2Rad), c = Mathf.Cos(20f * Mathf.Deg2Rad);
        // With sin 20° ≈ 0.342 and cos 20° ≈ 0.940, the reading (0.342, −0.940, 0) is gravity
        // tilted 20° to one side. Its length stays 1. This first tilt hides the hint, and the
        // mirrored tilt below completes the tutorial.
        Host.Acceleration = new Vector3(s, -c, 0f);
        Host.Frames(2);
        Assert.Equal("Hidden", hint.ActiveStateName);
        Host.Acceleration = new Vector3(-s, -c, 0f);
        Host.Frames(2);
        // The completed tilt tutorial is counted in the saved event data.
        Assert.Equal(1, Universe.MyEventSaveData.TiltTutDisplayCount);
        // The input type is static, so it goes back to Keyboard for later tests.
        ApplicationOptions.InputType = InputType.Keyboard;
    }
}
