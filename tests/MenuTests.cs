/*
 * Builds small scenes in code: hint FSMs, Shu steered by the human input component, Na's dialogue
 * menu, the parental lock and the debug menus. It drives them through Host's frames, axes, touches
 * and collisions and NGUIHost's clicks, then checks FSM state names, label text and save-data
 * counts. Each test begins with Host.Reset. Builders create objects inactive, wire their fields
 * and only then activate them, so the components start up with their references already set. Tests
 * that change the static ApplicationOptions.GameMode set it back to Normal before they end.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// The tutorials, Na's dialogue, the menus and the debug menu, driven as the scene drove them: keys and touches from
// the host, clicks as UICamera's messages, the scene's FSMs laid out in code.
public class MenuTests
{
    // A hint's FSM as the scene holds it: hidden until a show event, hidden again by the hide event.
    static PlayMakerFSM Hint(string name, string hide, params string[] shows)
    {
        GameObject go = TestScene.Inactive(name);
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Hidden");
        // Each show event gets its own state, reached from Hidden. Every show state returns to
        // Hidden on the shared hide event, so the active state name tells which show event fired
        // last.
        foreach (string show in shows)
        {
            fsm.Fsm.AddState(show);
            fsm.Fsm.AddTransition("Hidden", show, show);
            fsm.Fsm.AddTransition(show, hide, "Hidden");
        }
        go.SetActive(true);
        return fsm;
    }

    // Earth 2 with Shu on it, steered by the player's input.
    internal static Shu ShuOnEarth()
    {
        EventTestScene.Clear();
        EventTestScene.World();
        Shu shu = EventTestScene.Shu(new Vector3(0f, 30f, 0f));
        GameObject input = TestScene.Inactive("Human Input");
        input.AddComponent<Entity>().uniqueLabel = "";
        // Ties the human input to this Shu, so axis and button input set on Host steer it.
        input.AddComponent<FolkControllerHumanInput>().manualFolkAssignment = shu;
        input.SetActive(true);
        // The tutorials and Na's dialogue are exercised with the game in Shu control mode.
        GameState.inputMode = GameState.InputMode.ShuControl;
        return shu;
    }

    /// <summary>
    /// The roll hint has separate right and left show events. The shake and eat hints are wired in
    /// because PCTutorials expects them, but only the roll and jump hints are returned for
    /// checking.
    /// </summary>
    static PCTutorials PCTutorials(out PlayMakerFSM rolling, out PlayMakerFSM jumping)
    {
        rolling = Hint("Roll Hint", "OnHideTutorial", "OnShowTutorialRight", "OnShowTutorialLeft");
        jumping = Hint("Jump Hint", "OnHideTutorial", "OnShowTutorial");
        GameObject go = TestScene.Inactive("PC Tutorials");
        PCTutorials tutorials = go.AddComponent<PCTutorials>();
        tutorials.rollingObj = rolling.gameObject;
        tutorials.jumpingObj = jumping.gameObject;
        tutorials.shakingObj = Hint("Shake Hint", "OnHideTutorial", "OnShowTutorial").gameObject;
        tutorials.eatingObj = Hint("Eat Hint", "OnHideTutorial", "OnShowTutorial").gameObject;
        go.SetActive(true);
        return tutorials;
    }

    /// <summary>
    /// One frame after setting the axis lets the tutorial component read the new value.
    /// </summary>
    static void Tilt(float axis)
    {
        Host.SetAxis("Horizontal", axis);
        Host.Frame();
    }

    [Fact]
    public void RollHintShowsWhenShuStaysStillAndIsCountedInTheSaveData()
    {
        Host.Reset();
        ShuOnEarth();
        PlayMakerFSM rolling, jumping;
        PCTutorials(out rolling, out jumping);

        // Hidden at 4 seconds and shown by 6, so the delay before the roll hint, with Shu standing
        // still, lies between the two.
        Host.RunSeconds(4f);
        Assert.Equal("Hidden", rolling.ActiveStateName);
        Host.RunSeconds(2f);
        Assert.Equal("OnShowTutorialRight", rolling.ActiveStateName);
        Tilt(1f);
        Assert.Equal("Hidden", rolling.ActiveStateName);
        // A right tilt alone hides the hint but does not count it. The display count rises to 1
        // only after a left tilt and release as well.
        Tilt(0f);
        Assert.Equal(0, Universe.MyEventSaveData.TiltTutDisplayCount);
        Tilt(-1f);
        Tilt(0f);
        Assert.Equal(1, Universe.MyEventSaveData.TiltTutDisplayCount);

        // The count is saved with the game and read back.
        Host.Pause(true);
        // Pausing is expected to write the save data. The test relies on a null cached copy being
        // loaded again on the next read, so the 1 read back comes from what was saved.
        Universe.MyEventSaveData = null;
        Assert.Equal(1, Universe.MyEventSaveData.TiltTutDisplayCount);
    }

    [Fact]
    public void SavedCountsAtTheirLimitSkipAHintUntilTheDebugButtonResetsThem()
    {
        Host.Reset();
        ShuOnEarth();
        // Set before the tutorials exist, so they start with the roll hint's count already at the
        // value treated as used up.
        Universe.MyEventSaveData.TiltTutDisplayCount = 3;
        PlayMakerFSM rolling, jumping;
        PCTutorials(out rolling, out jumping);
        // The UI camera is in the scene for the click on the reset button.
        new GameObject("UI Camera").AddComponent<UICamera>();
        GameObject reset = new GameObject("Reset Tutorials");
        reset.AddComponent<DebugResetTutorials>();

        // The roll hint was shown enough: the jump hint comes next.
        Host.RunSeconds(6f);
        Assert.Equal("Hidden", rolling.ActiveStateName);
        Assert.Equal("OnShowTutorial", jumping.ActiveStateName);

        // Clicking resets the count to 0, so the roll hint becomes eligible again and shows after
        // the next 6 seconds.
        NGUIHost.Click(reset);
        Host.Frame();
        Assert.Equal(0, Universe.MyEventSaveData.TiltTutDisplayCount);
        Host.RunSeconds(6f);
        Assert.Equal("OnShowTutorialRight", rolling.ActiveStateName);

        // A hint given up on after its kill time is hidden but not counted.
        Host.RunSeconds(20f);
        Assert.Equal("Hidden", rolling.ActiveStateName);
        Assert.Equal(0, Universe.MyEventSaveData.TiltTutDisplayCount);
    }

    // Na's dialogue menu: the label the lines show on (clicked to advance), Na's portrait, and the menu's FSM, which
    // picks the dialogue when the menu shows.
    static PlayMakerFSM DialogueMenu(out UILabel line, out UISprite face)
    {
        GameObject menu = TestScene.Inactive("UIMenuMeteor");
        line = menu.AddComponent<UILabel>();
        DialogueHandler dialogue = menu.AddComponent<DialogueHandler>();
        dialogue.loc = menu.AddComponent<UILocalize>();
        GameObject portrait = new GameObject("Na Portrait");
        portrait.transform.parent = menu.transform;
        face = portrait.AddComponent<UISprite>();
        dialogue.naExpression = portrait.AddComponent<DialogueHandlerNaExpressions>();
        dialogue.naExpression.naSprite = face;
        dialogue.naExpression.naLoc = portrait.AddComponent<UILocalize>();
        // The atlases are named so the test can tell which one the portrait switched to.
        dialogue.naExpression.naAtlases = new[] { new GameObject("NaDefault").AddComponent<UIAtlas>(), new GameObject("NaTalk").AddComponent<UIAtlas>() };
        dialogue.naExpression.defaultImageName = "NaDefault";
        PlayMakerFSM fsm = menu.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Closed");
        // Entering Opening sends DetermineDialogue, with true as its parameter, to the menu
        // object's components. DialogueHandler is expected to answer with Dialogue Ready, which
        // moves the FSM to Talking.
        fsm.Fsm.AddState("Opening", new SendMessage { methodName = "DetermineDialogue", parameter = true });
        fsm.Fsm.AddState("Talking");
        fsm.Fsm.AddTransition("Closed", "Dialogue Menu Show", "Opening");
        fsm.Fsm.AddTransition("Opening", "Dialogue Ready", "Talking");
        fsm.Fsm.AddTransition("Talking", "Dialogue Menu Close", "Closed");
        menu.SetActive(true);
        return fsm;
    }

    [Fact]
    public void ShuTouchingNaOpensHerDialogueWhichAdvancesOnClicksThenCloses()
    {
        Host.Reset();
        EventTestScene.Clear();
        new GameObject("UI Camera").AddComponent<UICamera>();
        UILabel line;
        UISprite face;
        PlayMakerFSM fsm = DialogueMenu(out line, out face);
        GameObject na = new GameObject("Na", typeof(SphereCollider));
        na.AddComponent<ShowDialogueMenu>();
        Shu shu = EventTestScene.Shu(new Vector3(0f, 40f, 0f));
        GameState.inputMode = GameState.InputMode.ShuControl;
        // One frame first, so the components have started before the collision.
        Host.Frame();

        // Shu touching Na's collider is expected to make ShowDialogueMenu raise Dialogue Menu
        // Show. The FSM then goes through Opening to Talking within this call.
        Host.Collide("Enter", shu.gameObject, na);
        Assert.Equal("Talking", fsm.ActiveStateName);
        Assert.Equal("Hello there! I am Na.", line.text);
        Assert.Equal("NaSmile", face.spriteName);
        Assert.True(Universe.MyEventSaveData.HasMetNa);

        // Each click on the label advances one line and changes the portrait's sprite and atlas.
        // After the last line, a click closes the menu.
        Assert.True(NGUIHost.Click(line.gameObject));
        Assert.Equal("I trade in meteorites. Come and see me whenever you like.", line.text);
        Assert.Equal("NaTalk", face.spriteName);
        Assert.Equal("NaTalk", face.atlas.name);
        NGUIHost.Click(line.gameObject);
        Assert.Equal("Closed", fsm.ActiveStateName);
    }

    // The parental lock in front of the Guardian Grove, and the FSM told of its result.
    static GuardianGroveLock Lock(out PlayMakerFSM grove)
    {
        GameObject gate = TestScene.Inactive("Guardian Grove Gate");
        grove = gate.AddComponent<PlayMakerFSM>();
        grove.Fsm.AddState("Locked");
        grove.Fsm.AddState("Open");
        grove.Fsm.AddState("Refused");
        // The gate stays Locked until the lock sends one of the two event names set on it below,
        // so neither Open nor Refused happens by itself.
        grove.Fsm.AddTransition("Locked", "Parents Lock Open", "Open");
        grove.Fsm.AddTransition("Locked", "Parents Lock Wrong", "Refused");
        gate.SetActive(true);
        GameObject go = TestScene.Inactive("Parents Lock");
        GuardianGroveLock parentsLock = go.AddComponent<GuardianGroveLock>();
        parentsLock.lockText = go.AddComponent<UILabel>();
        parentsLock.FSMSuccessEvent = "Parents Lock Open";
        parentsLock.FSMFailureEvent = "Parents Lock Wrong";
        go.SetActive(true);
        return parentsLock;
    }

    // The swipe the lock's text asks for, read as a parent would: its direction, and the finger count.
    static Vector2 Asked(GuardianGroveLock parentsLock, out int fingers)
    {
        string text = parentsLock.lockText.text;
        // Any text not ending in the one-finger ending counts as a two-finger code. The direction
        // checks fall through to right when the text starts with none of up, down or left.
        fingers = text.EndsWith(Localization.Localize("ParentsLockCodeEnd1")) ? 1 : 2;
        if (text.StartsWith(Localization.Localize("ParentsLockCodeUP"))) return Vector2.up;
        if (text.StartsWith(Localization.Localize("ParentsLockCodeDOWN"))) return -Vector2.up;
        return text.StartsWith(Localization.Localize("ParentsLockCodeLEFT")) ? -Vector2.right : Vector2.right;
    }

    static void Swipe(int fingers, Vector2 delta)
    {
        // Fingers sit 100 pixels apart at the same height and move by the same delta for a single
        // frame. The touches are then cleared, so each call is one separate swipe.
        for (int f = 0; f < fingers; f++) Host.SetTouch(f, new Vector2(400f + 100f * f, 300f), delta, TouchPhase.Moved);
        Host.Frame();
        Host.ClearTouches();
    }

    [Fact]
    public void ParentsLockOpensForTheAskedSwipe()
    {
        Host.Reset();
        PlayMakerFSM grove;
        GuardianGroveLock parentsLock = Lock(out grove);
        // One frame lets the lock pick its code and write it to its label before the text is read.
        Host.Frame();
        int fingers;
        Vector2 asked = Asked(parentsLock, out fingers);

        // A 10-unit swipe in the right direction neither opens nor refuses the lock. A 60-unit one
        // opens it, so the distance threshold lies between the two.
        Swipe(fingers, asked * 10f);
        Assert.Equal("Locked", grove.ActiveStateName);
        Swipe(fingers, asked * 60f);
        Assert.Equal("Open", grove.ActiveStateName);
    }

    [Fact]
    public void ParentsLockRefusesAWrongSwipeOrFingerCount()
    {
        Host.Reset();
        PlayMakerFSM grove;
        GuardianGroveLock parentsLock = Lock(out grove);
        Host.Frame();
        int fingers;
        Vector2 asked = Asked(parentsLock, out fingers);
        // (-y, x) turns the asked direction a quarter turn, for example up (0, 1) to left (-1, 0).
        // That gives a long swipe that is wrong only in direction.
        Swipe(fingers, new Vector2(-asked.y, asked.x) * 60f);
        Assert.Equal("Refused", grove.ActiveStateName);

        // Shown afresh, the asked swipe made with the other finger count is refused too.
        Host.Reset();
        parentsLock = Lock(out grove);
        Host.Frame();
        asked = Asked(parentsLock, out fingers);
        // 3 - fingers swaps 1 and 2, giving the asked direction with the wrong finger count.
        Swipe(3 - fingers, asked * 60f);
        Assert.Equal("Refused", grove.ActiveStateName);
    }

    static void Options(GameMode mode)
    {
        // The mode in the name keeps each call's object distinct. The frame after activation lets
        // it apply the mode.
        GameObject app = TestScene.Inactive("Application Options " + mode);
        app.AddComponent<ApplicationOptions>().gameMode = mode;
        app.SetActive(true);
        Host.Frame();
    }

    static void Corners(params Vector2[] fingers)
    {
        // Stationary touches with no movement, held for one frame, as a hold on the given points.
        for (int f = 0; f < fingers.Length; f++) Host.SetTouch(f, fingers[f], Vector2.zero, TouchPhase.Stationary);
        Host.Frame();
        Host.ClearTouches();
    }

    [Fact]
    public void DebugMenuOpensByItsKeyOrTopCornersInTheDebugModeOnly()
    {
        Host.Reset();
        Host.SetScreen(1920, 1080);
        new GameObject("UI Camera").AddComponent<UICamera>();
        GameObject debug = TestScene.Inactive("Debug");
        DebugOpen open = debug.AddComponent<DebugOpen>();
        open.leftSide = new GameObject("Debug Left");
        open.rightSide = new GameObject("Debug Right");
        open.closeButton = new GameObject("Debug Close", typeof(UIButton)).GetComponent<UIButton>();
        open.closeButton.transform.parent = open.rightSide.transform;
        debug.SetActive(true);
        // In screen coordinates y grows upward, so y 1050 on a 1080-high screen is near the top
        // and y 30 near the bottom.
        Vector2 topLeft = new Vector2(50f, 1050f), topRight = new Vector2(1870f, 1050f);

        // In Normal mode neither the D key nor a hold on both top corners opens the menu.
        Options(GameMode.Normal);
        TestScene.Press(KeyCode.D);
        Corners(topLeft, topRight);
        Assert.False(open.leftSide.activeSelf || open.rightSide.activeSelf);

        Options(GameMode.InternalDebug);
        TestScene.Press(KeyCode.D);
        Assert.True(open.leftSide.activeSelf && open.rightSide.activeSelf);
        TestScene.Press(KeyCode.D);
        Assert.False(open.leftSide.activeSelf);
        // One top corner alone does not open it, and neither do both top corners with a third
        // finger at the bottom left. Only the two top corners together open it.
        Corners(topLeft);
        Corners(topLeft, topRight, new Vector2(50f, 30f));
        Assert.False(open.leftSide.activeSelf);
        Corners(topLeft, topRight);
        Assert.True(open.leftSide.activeSelf && open.rightSide.activeSelf);
        Assert.True(NGUIHost.Click(open.closeButton.gameObject));
        Assert.False(open.leftSide.activeSelf || open.rightSide.activeSelf);
        // Set back here because the rest of the test, and later tests, expect Normal mode.
        ApplicationOptions.GameMode = GameMode.Normal;

        // The debug start: its button (Fire1) starts the game as the start button does.
        PlayMakerFSM flow = debug.AddComponent<PlayMakerFSM>();
        flow.Fsm.AddState("Intro");
        flow.Fsm.AddState("In Game");
        flow.Fsm.AddTransition("Intro", "Show In Game UI", "In Game");
        debug.AddComponent<DebugStartGameWithButton>();
        // The frame lets DebugStartGameWithButton start before the button press.
        Host.Frame();
        Host.ButtonDown("Fire1");
        // The button press is expected to send Show In Game UI to the FSM on the same object,
        // moving it from Intro to In Game.
        Host.Frame();
        Assert.Equal("In Game", flow.ActiveStateName);
    }

    [Fact]
    public void LimitedDebugAddsFourHoursOncePerHoldOfBothBottomCorners()
    {
        Host.Reset();
        Host.SetScreen(1920, 1080);
        GameObject debug = TestScene.Inactive("Debug Menu");
        DebugOpenMenu menu = debug.AddComponent<DebugOpenMenu>();
        menu.debugCamera = new GameObject("Debug Camera").AddComponent<Camera>();
        menu.debugUICamera = menu.debugCamera.gameObject.AddComponent<UICamera>();
        debug.SetActive(true);
        Options(GameMode.LimitedDebug);
        // SimulateTime(start) is read below as game seconds since this start time.
        System.DateTime start = new System.DateTime(2014, 5, 1, 6, 0, 0);
        TimeController.SetCurrentTime(start);
        Vector2 bottomLeft = new Vector2(50f, 30f), bottomRight = new Vector2(1870f, 30f);

        Host.SetTouch(0, bottomLeft, Vector2.zero, TouchPhase.Stationary);
        Host.SetTouch(1, bottomRight, Vector2.zero, TouchPhase.Stationary);
        // Both bottom corners are held for five frames, then released. Four hours are added once,
        // not once per frame, and the extra 60 seconds allow for game time passing over the
        // frames.
        Host.Frames(5);
        Host.ClearTouches();
        Host.Frame();
        Assert.InRange(TimeController.SimulateTime(start), 4 * 3600f, 4 * 3600f + 60f);
        // A second, separate one-frame hold adds another four hours, reaching 8 hours.
        Corners(bottomLeft, bottomRight);
        Assert.InRange(TimeController.SimulateTime(start), 8 * 3600f, 8 * 3600f + 60f);
        ApplicationOptions.GameMode = GameMode.Normal;
    }
}
