/*
 * Exercises the sky and background behaviours through simulated frames. Each test first calls
 * Host.Reset, then builds GameObjects while they are inactive, fills their public fields and only
 * then activates them, so their start-up code sees the finished setup. It then advances frames or
 * seconds and checks materials, transforms, sprites and pool membership. State held in Host,
 * TimeController and the recycling centres made by TestScene.Centre is shared between tests, which
 * is why every test begins with a reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The sky and stars and the backgrounds.
public class SkyTests
{
    /// <summary>
    /// Tags the new object "MainCamera", the tag Unity's Camera.main looks up; the star field test
    /// creates this camera only after a few frames have run.
    /// </summary>
    static Camera MainCamera(Vector3 position)
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = position;
        return cam.AddComponent<Camera>();
    }

    /// <summary>
    /// Compares the squared distance, so the 1e-6 bound allows roughly 0.001 per component; Color
    /// and Vector3 arguments pass through Unity's implicit conversions to Vector4, and a Vector3
    /// gets w = 0.
    /// </summary>
    static void AssertClose(Vector4 expected, Vector4 actual)
    {
        Assert.True(Vector4.Dot(expected - actual, expected - actual) < 1e-6f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void AtmosphereSetsTheSkyMaterialsColoursByTheHour()
    {
        Host.Reset();
        // Rate 0 freezes the clock, so the hour stays exactly 9:00 while frames run and the colour
        // blend can be checked exactly.
        TimeController.SetTimeRate(0);
        TimeController.SetCurrentTime(new DateTime(2014, 5, 1, 9, 0, 0));
        Camera cam = MainCamera(new Vector3(3f, 4f, -10f));
        // Rolling the camera 90 degrees about z turns its right vector to world up, the direction
        // in which the cloud offset is expected to move.
        cam.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        GameObject clock = new GameObject("Time Of Day");
        // The colouriser and the atmosphere are set up while inactive and switched on only after
        // their lists are filled, so their start-up code sees the times and colours.
        clock.SetActive(false);
        TimeOfDayColouriser tod = clock.AddComponent<TimeOfDayColouriser>();
        tod.cutOutSpriteMaterial = Host.NewMaterial("Cut Out");
        tod.cutOutJitterSpriteMaterial = Host.NewMaterial("Cut Out Jitter");
        tod.times = new List<float> { 0, 6, 12, 18 };
        tod.colours = new List<Color> { Color.black, Color.grey, Color.white, Color.grey };
        clock.SetActive(true);
        GameObject sky = new GameObject("Atmosphere");
        sky.SetActive(false);
        AtmopshereSetup atmosphere = sky.AddComponent<AtmopshereSetup>();
        Material material = atmosphere.skyMaterial = Host.NewMaterial("Sky");
        atmosphere.skyColours = new List<Color> { Color.black, Color.blue, Color.green, Color.white, Color.black };
        atmosphere.horizonColours = new List<Color> { Color.black, Color.red, Color.white, Color.green, Color.black };
        sky.SetActive(true);
        JustRotate spinner = new GameObject("Turning Sky").AddComponent<JustRotate>();

        // One frame runs first so the starting cloud offset is read after start-up; the 30 frames
        // that follow produce the drift checked below.
        Host.Frame();
        Vector3 clouds = AtmopshereSetup.Offset1Pos;
        Host.Frames(30);
        // 9:00 is half way from the 6:00 colours to the 12:00 ones; the clouds drift along the camera's right (world up).
        AssertClose(Color.Lerp(Color.blue, Color.green, 0.5f), material.GetColor("_AtmosColour"));
        AssertClose(Color.Lerp(Color.red, Color.white, 0.5f), material.GetColor("_HorizonColour"));
        // The camera's position reaches the material as _ViewOffset, with w = 0.
        AssertClose(new Vector4(3f, 4f, -10f, 0f), material.GetColor("_ViewOffset"));
        AssertClose(clouds + new Vector3(0f, 0.5f, 0f), AtmopshereSetup.Offset1Pos);
        // 30 degrees a second about z for 31 frames.
        Assert.Equal(15.5f, spinner.transform.localEulerAngles.z, 1);

        // The clock jumps to 21:00 while the rate is still 0, so the next frames must read the new
        // hour rather than keep the 9:00 blend.
        TimeController.SetCurrentTime(new DateTime(2014, 5, 1, 21, 0, 0));
        Host.Frames(30);
        AssertClose(Color.white, material.GetColor("_AtmosColour"));
        AssertClose(Color.green, material.GetColor("_HorizonColour"));

        // After Host.Reset the material still holds the 21:00 colour, so the reset does not clear
        // values already written into it.
        Host.Reset();
        AssertClose(Color.green, material.GetColor("_AtmosColour"));
        // Puts the clock back to rate 288, the rate the music test also sets.
        TimeController.SetTimeRate(288);
    }

    [Fact]
    public void StarFieldWaitsForACameraThenSpawnsSizedTintedTwinklingStars()
    {
        Host.Reset();
        GameObject star = Host.NewPrefab("Star");
        star.AddComponent<tk2dSprite>();
        star.AddComponent<StarRandomSize>();
        StarRandomTint tint = star.AddComponent<StarRandomTint>();
        tint.minBrightness = 0.5f;
        tint.maxBrightness = 0.9f;
        star.AddComponent<TwinklyStarsAlpha>().maxAlpha = 1f;
        // Makes a centre named "RC_Stars" holding the Star prefab, which is the same name the
        // field object carries.
        TestScene.Centre("RC_Stars", star);
        GameObject field = new GameObject("RC_Stars");
        field.SetActive(false);
        field.transform.position = new Vector3(10f, 0f, 50f);
        StarryNight night = field.AddComponent<StarryNight>();
        night.numOfStars = 20;
        night.starFieldRadiusMax = 100f;
        field.SetActive(true);

        // For three frames there is no main camera, and no star may exist yet, so spawning waits
        // until a camera appears.
        Host.Frames(3);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<StarRandomSize>());
        // Once the camera exists, two frames must be enough to produce all 20 stars.
        MainCamera(Vector3.zero);
        Host.Frames(2);
        tk2dSprite[] stars = UnityEngine.Object.FindObjectsOfType<StarRandomSize>().Select(s => s.GetComponent<tk2dSprite>()).ToArray();
        Assert.Equal(20, stars.Length);
        foreach (tk2dSprite s in stars)
        {
            // Each star must lie in the field's plane (z offset 0), inside the 100 radius, with
            // its up axis pointing away from the centre.
            Vector3 fromCentre = s.transform.position - field.transform.position;
            Assert.True(fromCentre.magnitude <= 100f && fromCentre.z == 0f);
            AssertClose(fromCentre.normalized, s.transform.up);
            Assert.InRange(s.scale.x, 1f, 8f);
            // (max + min) / 2 is the HSL lightness of the tint, which must stay between
            // minBrightness 0.5 and maxBrightness 0.9; for example (0.8, 0.6, 0.4) gives (0.8 +
            // 0.4) / 2 = 0.6.
            float max = Mathf.Max(s.color.r, Mathf.Max(s.color.g, s.color.b)), min = Mathf.Min(s.color.r, Mathf.Min(s.color.g, s.color.b));
            Assert.InRange((max + min) / 2f, 0.5f, 0.9f);
        }
        // More than one distinct colour and more than one distinct scale show that the values are
        // drawn per star and not shared.
        Assert.True(stars.Select(s => s.color).Distinct().Count() > 1 && stars.Select(s => s.scale.x).Distinct().Count() > 1);

        // After one second of twinkling, every star's alpha stays below 1 and the alphas differ
        // between stars.
        Host.RunSeconds(1f);
        Assert.All(stars, s => Assert.InRange(s.color.a, 0f, 0.999f));
        Assert.True(stars.Select(s => s.color.a).Distinct().Count() > 1);
    }

    [Fact]
    public void ShootingStarPointsOutwardAndShootsAgainFromANewSpot()
    {
        Host.Reset();
        GameObject sky = new GameObject("Sky");
        sky.transform.position = new Vector3(0f, 0f, 50f);
        GameObject shooter = new GameObject("Shooting Star");
        shooter.SetActive(false);
        shooter.transform.parent = sky.transform;
        GameObject streak = new GameObject("Streak");
        streak.transform.parent = shooter.transform;
        tk2dSpriteAnimator animator = streak.AddComponent<tk2dSpriteAnimator>();
        // Three frames at 10 fps played once make a clip 0.3 s long.
        animator.clips = new[] { new tk2dSpriteAnimationClip { name = "Shoot", fps = 10f, frames = new[] { "s0", "s1", "s2" }, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once } };
        ShootingStar shot = shooter.AddComponent<ShootingStar>();
        shot.sprite = animator;
        shot.minPos = 30f;
        shot.maxPos = 60f;
        // Equal minimum and maximum waits fix the pause between shots at 0.5 s.
        shot.waitTimeMin = shot.waitTimeMax = 0.5f;
        shooter.SetActive(true);

        // After the first frame the star sits 30 to 60 units from its parent in local space, and
        // its up axis points outward along that offset.
        Host.Frame();
        Vector3 first = shooter.transform.localPosition;
        Assert.InRange(first.magnitude, 30f, 60f);
        AssertClose(first.normalized, shooter.transform.up);
        Host.RunSeconds(1f);
        Vector3 second = shooter.transform.localPosition;
        // A second later the animator is playing again and the star has moved more than 1 unit, to
        // a new spot on the same ring.
        Assert.True(animator.Playing && (second - first).magnitude > 1f);
        Assert.InRange(second.magnitude, 30f, 60f);
        AssertClose(second.normalized, shooter.transform.up);
    }

    [Fact]
    public void ScatteredStarsLandOnTheirPlaneAndTwinkle()
    {
        Host.Reset();
        GameObject star = Host.NewPrefab("Twinkly Star");
        star.AddComponent<tk2dSprite>();
        star.AddComponent<TwinklyStars>();
        GameObject plane = new GameObject("Star Plane");
        plane.SetActive(false);
        plane.transform.position = new Vector3(100f, 20f, 5f);
        // A box 10 wide and 4 tall with no depth, centred at (100, 20, 5), so every star must land
        // within x 95..105 and y 18..22, at z exactly 5.
        plane.AddComponent<BoxCollider>().size = new Vector3(10f, 4f, 0f);
        TwinklyStarsRandPlacement scatter = plane.AddComponent<TwinklyStarsRandPlacement>();
        scatter.numOfStars = 6;
        scatter.starPrefab = star;
        plane.SetActive(true);

        Host.Frame();
        // The stars are created as children of the plane, six of them, one for each numOfStars.
        tk2dSprite[] stars = plane.GetComponentsInChildren<tk2dSprite>();
        Assert.Equal(6, stars.Length);
        foreach (tk2dSprite s in stars)
        {
            Assert.InRange(s.transform.position.x, 95f, 105f);
            Assert.InRange(s.transform.position.y, 18f, 22f);
            Assert.Equal(5f, s.transform.position.z);
        }
        // Scales are stored by index, so the check after half a second compares each star with its
        // own earlier scale, and every one must have changed.
        float[] before = stars.Select(s => s.scale.x).ToArray();
        Host.RunSeconds(0.5f);
        Assert.All(stars.Select((s, i) => s.scale.x - before[i]), d => Assert.NotEqual(0f, d));
    }

    [Fact]
    public void SkyWedgeSpansItsCellFromTheInnerToTheOuterRing()
    {
        Host.Reset();
        GameObject world = new GameObject("World");
        world.SetActive(false);
        // Twelve cells divide the circle into 30-degree segments.
        WorldInstance wi = world.AddComponent<WorldInstance>();
        wi.NumCells = 12;
        WorldCell cell = world.AddComponent<WorldCell>();
        cell.MyWorldInstance = wi;
        cell.CellIndex = 3;
        cell.RootPosition = new Vector3(-100f, 0f, 0f);

        // The wedge maker is a plain object built from the cell; PrepMeshData fills Vertices,
        // Triangles and UVs1 without any frame running.
        SkyWedgeMaker wedge = new SkyWedgeMaker(cell);
        wedge.PrepMeshData();

        // One segment of a 12-cell circle, 20 rings of 5 from radius 88: two columns, no wrap.
        Assert.Equal(2 * 20 * 2, wedge.Vertices.Length);
        // Vertices 0-39 form the first column and 40-79 the second; the first quad is split into
        // triangles (0, 40, 41) and (0, 41, 1), and 79 is the last of the 80 vertices.
        Assert.Equal(new[] { 0, 40, 41, 0, 41, 1 }, wedge.Triangles.Take(6));
        Assert.Equal(79, wedge.Triangles.Max());
        // Cell 3 starts at 90 degrees: its inner corner is pulled back to the origin, 20 in front.
        AssertClose(new Vector3(0f, 0f, 20f), wedge.Vertices[0]);
        // The last vertex is the outer end of the second column: angle 90 + 30 = 120 degrees,
        // radius 88 + 20 × 5 = 188, plus the asserted offset (88, 0, 20).
        AssertClose(Quaternion.Euler(0f, 0f, 120f) * Vector3.up * 188f + new Vector3(88f, 0f, 20f), wedge.Vertices[79]);
        // Each ring puts two vertices in a column, one on its inner edge and one on its outer
        // edge, so v reads 0, 0.05, then 0.05, 0.1, and so on up to 1 at vertex 79, in steps of
        // 1/20. Values are rounded to four places to absorb float noise.
        Assert.Equal(new[] { 0f, 0.05f, 0.05f, 0.1f, 1f }, new[] { 0, 1, 2, 3, 79 }.Select(i => (float)Math.Round(wedge.UVs1[i].y, 4)));
    }

    [Fact]
    public void ScrollingBackgroundHandsTheRowLeavingTheViewToTheNextRowAtTheTop()
    {
        Host.Reset();
        // A 100×200 screen with orthographic size 20 gives a view 40 high and 20 wide, so three
        // 12-unit columns at -12, 0 and 12 cover its width.
        Host.SetScreen(100, 200);
        Camera cam = MainCamera(new Vector3(0f, 0f, -10f));
        cam.orthographic = true;
        cam.orthographicSize = 20f;
        RecyclingCentre centre = TestScene.Centre("RC_Tiles", Host.NewPrefab("Tile"));
        GameObject bg = new GameObject("Background");
        bg.SetActive(false);
        AutoTiledBackground tiled = bg.AddComponent<AutoTiledBackground>();
        tiled.tileRecyclingCentreName = "RC_Tiles";
        tiled.tileSize = 12f;
        tiled.scrollRate = new Vector3(0f, -20f, 0f);
        bg.SetActive(true);

        // The view reaches 20 up and down: rows -2..2 (a spare row past each edge), three tiles each.
        Host.Frame();
        // The distinct local y values of the tiles, sorted, give the rows the background currently
        // holds.
        Func<float[]> rows = () => bg.GetComponentsInChildren<RecycleableItem>().Select(t => t.transform.localPosition.y).Distinct().OrderBy(y => y).ToArray();
        Assert.Equal(new[] { -24f, -12f, 0f, 12f, 24f }, rows());
        // 15 = 5 rows × 3 tiles.
        Assert.Equal(15, bg.transform.childCount);
        RecycleableItem[] bottom = bg.GetComponentsInChildren<RecycleableItem>().Where(t => t.transform.localPosition.y == -24f).ToArray();
        Assert.Equal(new[] { -12f, 0f, 12f }, bottom.Select(t => t.transform.localPosition.x).OrderBy(x => x));

        // 10 down the bottom row is past the edge: back in the pool.
        Host.Frames(30);
        Assert.Equal(new[] { -12f, 0f, 12f, 24f, 36f }, rows());
        // The tiles of the departed bottom row are deactivated and parented back under the centre
        // rather than destroyed.
        Assert.All(bottom, t => Assert.True(!t.gameObject.activeSelf && t.transform.parent == centre.transform));

        // 20 down the next row at the top is made of those tiles: no tile was made beyond the six rows now in view.
        Host.Frames(30);
        Assert.Equal(new[] { -12f, 0f, 12f, 24f, 36f, 48f }, rows());
        Assert.All(bottom, t => Assert.True(t.gameObject.activeSelf && t.transform.parent == bg.transform && t.transform.localPosition.y == 48f));
        // Six rows of three make 18, and the background and the pool together still hold exactly
        // 18 tiles, so the new top row was built from pooled tiles.
        Assert.Equal(18, bg.transform.childCount + centre.transform.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SpawnerTakesItsCentresInTurnAndTheHillsFollowTheCameraInPart()
    {
        Host.Reset();
        Camera cam = MainCamera(Vector3.zero);
        TestScene.Centre("RC_Cloud", Host.NewPrefab("Cloud"));
        TestScene.Centre("RC_Bird", Host.NewPrefab("Bird"));
        GameObject spawnerObj = new GameObject("Background Spawner");
        spawnerObj.SetActive(false);
        spawnerObj.transform.position = new Vector3(100f, 0f, 0f);
        BackgroundElementSpawner spawner = spawnerObj.AddComponent<BackgroundElementSpawner>();
        // Two centre names; the spawn order Cloud, Bird, Cloud shows the spawner takes them in
        // turn and wraps back to the first.
        spawner.recyclingCentreNames = new List<string> { "RC_Cloud", "RC_Bird" };
        spawner.xRange = 10f;
        GameObject hills = new GameObject("Hills");
        hills.SetActive(false);
        hills.transform.position = new Vector3(1f, 2f, 30f);
        // With parallaxicon 0.25, moving the camera by (8, 4) moves the hills by (2, 1), from (1,
        // 2, 30) to the asserted (3, 3, 30), with z unchanged.
        hills.AddComponent<ParallaxLike>().parallaxicon = 0.25f;
        spawnerObj.SetActive(true);
        hills.SetActive(true);

        // 1.6 seconds must yield exactly three spawns.
        Host.RunSeconds(1.6f);
        RecycleableItem[] spawned = spawnerObj.GetComponentsInChildren<RecycleableItem>();
        Assert.Equal(new[] { "Cloud(Clone)", "Bird(Clone)", "Cloud(Clone)" }, spawned.Select(s => s.name));
        // xRange 10 keeps every spawn within ±5 of the spawner's x of 100, and every spawn is at y
        // 560.
        Assert.All(spawned, s => Assert.True(s.transform.position.y == 560f && Mathf.Abs(s.transform.position.x - 100f) <= 5f));

        cam.transform.position = new Vector3(8f, 4f, -10f);
        Host.Frame();
        AssertClose(new Vector3(3f, 3f, 30f), hills.transform.position);
    }
}
