using UnityEngine;
using Xunit;

// The cameras that follow Shu, the Shu thumbnail camera and the UI laid over it, the touch-charge meters.
public class CameraTests
{
    // Shu as the scene holds it: tagged Player, the driver, with its collider (and the rigidbody and custom gravity
    // it requires). The folk keep their drivers in a static list that nothing empties: the last test's Shu is dropped.
    static Shu Player(Vector3 position)
    {
        Folk.MasterDriver.Clear();
        GameObject go = new GameObject("Shu");
        go.SetActive(false);
        go.tag = "Player";
        go.transform.position = position;
        go.AddComponent<SphereCollider>();
        Shu shu = go.AddComponent<Shu>();
        shu.IsDriver = true;
        go.rigidbody.useGravity = false;
        go.SetActive(true);
        return shu;
    }

    static T Child<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    [Fact]
    public void CameraRigFollowsAndZoomsOnShuAndMovesToThePlanetItFliesTo()
    {
        TestScene.ClearUniverse();
        Host.Reset();
        TestScene.World("Earth 2", Vector3.zero, 60f, 55f, 2f);
        TestScene.World("Moon", new Vector3(300f, 0f, 0f), 30f, 25f, 2f);
        Shu shu = Player(new Vector3(0f, 64f, 0f));
        // The pivot sits at the planet's centre, turns toward Shu, reaches up to the ground under it, frames it; the
        // camera backs off along z.
        GameObject pivot = new GameObject("Pivot");
        pivot.SetActive(false);
        CameraPlanetSwitcher switcher = pivot.AddComponent<CameraPlanetSwitcher>();
        switcher.camRotate = Child<CameraRotateWithPlayer>("Rotator", pivot.transform);
        switcher.camExtend = Child<CameraExtendToPlanet>("Up And Down", switcher.camRotate.transform);
        switcher.camFrame = Child<CameraFramePlayer>("Framing", switcher.camExtend.transform);
        Camera camera = Child<Camera>("Main Camera", switcher.camFrame.transform);
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0f, 0f, -20f);
        camera.gameObject.AddComponent<CameraZoomOnPlayer>();
        switcher.camFrame.cameraRef = camera;
        pivot.SetActive(true);
        Host.Frame();

        shu.rigidbody.velocity = new Vector3(120f, 0f, 0f);   // flung toward the moon
        Host.RunSeconds(2.5f);
        Assert.Equal(Vector3.zero, pivot.transform.position);
        Assert.Equal("Moon", shu.LastNearestWorld.worldName);
        Assert.InRange(Mathf.DeltaAngle(0f, switcher.camRotate.transform.localEulerAngles.z), -70f, -20f);   // on its way round to Shu, at -71
        Assert.InRange(camera.transform.localPosition.z, -60f, -30f);   // high above the ground: backing off

        Host.RunSeconds(3f);
        // Five seconds after it settled on Earth 2 it may move: to the moon's centre, turned and reaching to Shu.
        Assert.Equal(new Vector3(300f, 0f, 0f), pivot.transform.position);
        Vector3 onScreen = camera.WorldToViewportPoint(shu.transform.position);
        Assert.InRange(onScreen.x, 0f, 1f);
        Assert.InRange(onScreen.y, 0f, 1f);
        Assert.True(camera.transform.localPosition.z < -80f);
        TestScene.ClearUniverse();
    }

    [Fact]
    public void ZoomKeepsItsDistanceBehindAFramingThatSitsOffTheOriginAlongZ()
    {
        TestScene.ClearUniverse();
        Host.Reset();
        Player(Vector3.zero);   // at rest, on the ground (no world: the height is taken from the origin)
        Transform framing = new GameObject("Framing").transform;
        framing.position = new Vector3(0f, 0f, 30f);
        Camera camera = Child<Camera>("Main Camera", framing);
        camera.transform.localPosition = new Vector3(0f, 0f, -20f);
        camera.gameObject.AddComponent<CameraZoomOnPlayer>();
        Host.RunSeconds(5f);
        Assert.InRange(camera.transform.localPosition.z, -25.5f, -19.5f);
    }

    [Fact]
    public void PortraitScreensGetThePortraitCameraAndWideOnesTheLandscapeOne()
    {
        Host.Reset();
        Host.SetScreen(768, 1024);
        GameObject planet = new GameObject("Planet");
        planet.AddComponent<PlanetInstance>().ApplyNoiseModule(new LibNoise.Unity.Generator.Const(0.0), 50f, 0f, Vector3.zero);
        Player(new Vector3(0f, 52f, 0f)).SetFreeMode();   // resting just above the ground
        GameObject rig = new GameObject("Camera Rig");
        rig.SetActive(false);
        Camera camera = Child<Camera>("Main Camera", rig.transform);
        camera.transform.localPosition = new Vector3(0f, 0f, -50f);
        ActivateCameraType chooser = rig.AddComponent<ActivateCameraType>();
        chooser.p = rig.AddComponent<ShuCameraPers>();
        chooser.p.characterCamera = camera;
        chooser.l = rig.AddComponent<ShuCameraPersLandscape>();
        chooser.l.characterCamera = camera;
        rig.SetActive(true);

        // Settled: the portrait camera 50 back, the landscape one 20.
        Host.RunSeconds(7f);
        Assert.True(chooser.p.enabled);
        Assert.False(chooser.l.enabled);
        Assert.Equal(-50f, camera.transform.position.z, 0);

        Host.SetScreenOrientation(ScreenOrientation.LandscapeRight);
        Host.RunSeconds(7f);
        Assert.False(chooser.p.enabled);
        Assert.True(chooser.l.enabled);
        Assert.Equal(-20f, camera.transform.position.z, 0);

        // The editor's game view reports no orientation: its shape decides.
        Host.Platform = RuntimePlatform.WindowsEditor;
        Host.SetScreen(1024, 768);
        Host.SetScreenOrientation(ScreenOrientation.Portrait);
        Host.Frame();
        Assert.True(chooser.l.enabled);
        Host.Platform = RuntimePlatform.WindowsPlayer;
        Host.Frame();
        Assert.True(chooser.p.enabled);
    }

    static void SetGameState(GameState.UITouchMode touchMode)
    {
        GameState.inputMode = GameState.InputMode.ShuControl;
        GameState.shuCurrentPower = GameState.ShuCurrentPower.None;
        GameState.uiTouchMode = touchMode;
    }

    [Fact]
    public void ThumbnailCameraIsASquareCornerOfThePortraitScreenAndTheUICoversIt()
    {
        Host.Reset();
        Host.SetScreen(640, 1136, 326f);
        SetGameState(GameState.UITouchMode.TouchCharge);
        Player(Vector3.zero);
        GameObject shuCam = new GameObject("Shu Cam");
        shuCam.SetActive(false);
        Camera thumbnail = shuCam.AddComponent<Camera>();
        shuCam.AddComponent<CameraPositionShuCam>();
        shuCam.AddComponent<CameraShowHideShuCam>().cameraRef = thumbnail;
        shuCam.SetActive(true);
        UIRoot root = new GameObject("UI Root").AddComponent<UIRoot>();
        GameObject button = new GameObject("Shu Cam Button");
        button.SetActive(false);
        button.AddComponent<PositionUIButtonOverShuCam>().root = root;
        button.SetActive(true);
        GameObject cover = new GameObject("Shu Cam Cover");
        cover.SetActive(false);
        PositionOverShuCam over = cover.AddComponent<PositionOverShuCam>();
        over.button = cover.AddComponent<BoxCollider>();
        over.background = new GameObject("Background");
        cover.SetActive(true);
        // This screen's panel is widened; the badge is an inch across at the display's 326 dpi.
        GameObject panel = new GameObject("Panel");
        panel.SetActive(false);
        ResizeNGUIElementsForDisplay resize = panel.AddComponent<ResizeNGUIElementsForDisplay>();
        resize.bgSprite = new GameObject("BG").transform;
        resize.clippingPanel = panel.AddComponent<UIPanel>();
        resize.xButton = new GameObject("X").transform;
        panel.AddComponent<NGUISpriteConstantRealWorldSize>().root = root;
        panel.SetActive(true);

        Host.Frames(3);

        Assert.Equal(1050f, resize.bgSprite.localScale.x);
        Assert.Equal(1000f, resize.clippingPanel.clipRange.z);
        Assert.Equal(462f, resize.xButton.localPosition.x);
        Assert.Equal(587, panel.GetComponent<UISprite>().width);

        // Half the width, as high as that is wide: 320 x 320 screen pixels, 576.9 UI pixels at 2048 for 1136.
        Assert.Equal(new Rect(0f, 0f, 0.5f, 320f / 1136f), thumbnail.rect);
        float side = 320f * 2048f / 1136f;
        BoxCollider buttonArea = button.GetComponent<BoxCollider>();
        Assert.Equal(side, buttonArea.size.x, 2);
        Assert.Equal(side, buttonArea.size.y, 2);
        Assert.True((new Vector3(side / 2f, side / 2f, -0.5f) - buttonArea.center).magnitude < 1e-3f);
        Assert.False(button.GetComponent<PositionUIButtonOverShuCam>().enabled);
        Assert.Equal(side, over.background.transform.localScale.x, 2);
        Assert.Equal(buttonArea.size, over.button.size);

        // Shown only while Shu is controlled without a power and the camera touch controls are chosen.
        Assert.False(thumbnail.enabled);
        GameState.uiTouchMode = GameState.UITouchMode.CameraTouchControls;
        Host.Frame();
        Assert.True(thumbnail.enabled);
        GameState.shuCurrentPower = GameState.ShuCurrentPower.Bigness;
        Host.Frame();
        Assert.False(thumbnail.enabled);
        SetGameState(GameState.UITouchMode.TouchCharge);
    }

    static T Widget<T>(string name, int size) where T : UIWidget
    {
        T widget = new GameObject(name).AddComponent<T>();
        widget.width = widget.height = size;
        return widget;
    }

    [Fact]
    public void ChargeMetersGrowUnderTheHeldTouchToFullPowerAndResetWhenLifted()
    {
        Host.Reset();
        SetGameState(GameState.UITouchMode.TouchCharge);
        Player(Vector3.zero);
        new GameObject("UI Camera").AddComponent<UICamera>();
        GameObject meterObject = new GameObject("Touch Charge");
        meterObject.SetActive(false);
        TouchChargeNGUI meter = meterObject.AddComponent<TouchChargeNGUI>();
        meter.root = meterObject.AddComponent<UIRoot>();
        meter.touchButton = new GameObject("Touch Area").AddComponent<UIButton>();
        meter.bgSprite = Widget<UISprite>("Ring", 300);
        meter.overlaySprite = Widget<UISprite>("Fill", 30);
        meter.overlayLabel = Widget<UILabel>("Label", 30);
        meterObject.SetActive(true);
        // The older meter: tk2d sprites that scale up, placed through the touch camera.
        GameObject oldObject = new GameObject("Touch Charge tk2d");
        oldObject.SetActive(false);
        TouchChargeUI old = oldObject.AddComponent<TouchChargeUI>();
        old.touchCamera = new GameObject("Touch Camera").AddComponent<Camera>();
        old.bgSprite = new GameObject("Ring").AddComponent<tk2dSprite>();
        old.overlaySprite = new GameObject("Fill").AddComponent<tk2dSprite>();
        old.bgSprite.gameObject.AddComponent<MeshRenderer>();
        old.overlaySprite.gameObject.AddComponent<MeshRenderer>();
        old.overlaySprite.transform.localScale = Vector3.one * 0.1f;
        oldObject.SetActive(true);
        Host.Frame();

        NGUIHost.Press(meter.touchButton.gameObject, true);
        Host.SetTouch(0, new Vector2(100f, 300f), Vector2.zero, TouchPhase.Stationary);
        Host.RunSeconds(0.75f);   // half of Shu's charge time
        int halfway = meter.overlaySprite.height;
        float oldHalfway = old.overlaySprite.transform.localScale.x;
        Assert.True(meter.overlaySprite.enabled);
        Assert.InRange(halfway, 155, 175);   // about half way from 30 to 300
        Assert.Equal(halfway, meter.overlaySprite.width);
        Assert.Equal(800f, meter.overlaySprite.transform.localPosition.y, 3);   // 2048 UI pixels for the screen's 768
        Assert.True(old.overlaySprite.renderer.enabled);
        Assert.InRange(oldHalfway, 0.3f, 0.99f);

        Host.RunSeconds(2f);
        Assert.Equal(300, meter.overlaySprite.height);
        Assert.Equal(meter.fullPowerColour, meter.overlaySprite.color);
        Assert.Equal(1f, old.overlaySprite.transform.localScale.x);
        Assert.Equal(old.fullPowerColour, old.overlaySprite.color);

        NGUIHost.Press(meter.touchButton.gameObject, false);
        Host.ClearTouches();
        Host.Frame();
        Assert.False(meter.overlaySprite.enabled);
        Assert.Equal(30, meter.overlaySprite.height);
        Assert.False(old.overlaySprite.renderer.enabled);
        Assert.Equal(0.1f, old.overlaySprite.transform.localScale.x);

        // A ring only a little larger than the fill: the fill still grows to it and turns full-power.
        meter.bgSprite.height = 60;
        NGUIHost.Press(meter.touchButton.gameObject, true);
        Host.SetTouch(0, new Vector2(100f, 300f), Vector2.zero, TouchPhase.Stationary);
        Host.RunSeconds(2f);
        Assert.Equal(60, meter.overlaySprite.height);
        Assert.Equal(meter.fullPowerColour, meter.overlaySprite.color);
    }
}
