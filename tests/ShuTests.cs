using System;
using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// Shu: movement (J18), garden actions and the green-thumb UI (J19), body visuals (J20), the tuning editors and the
// TouchSqueet prototype (J21), the long-tail Shu (J22).
public class ShuTests
{
    // Shu as the main scene holds it, left inactive for the caller to finish: "Shu Folk" tagged Player, driving the
    // cameras, its properties from "Shu Properties/Shu" (and "Shu AirShip" in flight), no jump effects.
    static Shu NewShu(Vector3 position)
    {
        Shu shu = FolkTests.NewFolk<Shu>("Shu Folk", position);
        shu.tag = "Player";
        shu.IsDriver = true;
        shu.propertyFile = "Shu";
        shu.propertyFileAirShip = "Shu AirShip";
        shu.jumpEffects = new ParticleSystem[0];
        return shu;
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static tk2dSpriteAnimator Animator(Transform parent, params string[] clips)
    {
        tk2dSpriteAnimator animator = Child("Eyes", parent).AddComponent<tk2dSpriteAnimator>();
        animator.clips = Array.ConvertAll(clips, c => new tk2dSpriteAnimationClip { name = c, fps = 10f, frames = new[] { c + " 1" } });
        return animator;
    }

    // Quills scattered over a ring, built by a mesh instantiator under the body.
    static MeshInstantiator Quills(Transform parent, out ShuQuillDispersalMB dispersal)
    {
        GameObject quills = Child("Quills", parent);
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

    [Fact]
    public void BodyTakesShusColoursBuildsItsQuillsAndDrawsTheTail()
    {
        FolkTests.ResetScene();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        Shu shu = NewShu(new Vector3(0f, 10f, 0f));
        Transform t = shu.transform;
        ShuBody body = Child("Body", t).AddComponent<ShuBody>();
        body.mainBodyColourRenderer = new Renderer[] { Child("Ball", t).AddComponent<MeshRenderer>() };
        body.mainBodyColourRenderer[0].sharedMaterial = Host.NewMaterial("Shu Skin");
        body.mainBodyColourSprites = new[] { Child("Back", t).AddComponent<tk2dSprite>() };
        body.secondaryBodyColourSprites = new[] { Child("Belly", t).AddComponent<tk2dSprite>() };
        body.freckleColourSprites = new[] { Child("Freckles", t).AddComponent<tk2dSprite>() };
        body.eyes = new[] { Animator(t, "Eyes Blink", "Eyes Hide") };
        body.eyeGlints = body.mouth = body.freckles = body.spikes = new tk2dSpriteAnimator[0];
        body.flySpikes = new[] { Child("Fly Spike", t).AddComponent<tk2dSprite>() };
        body.flySpikes[0].gameObject.SetActive(false);
        body.quillInstance = Quills(t, out body.quillDispersal);
        GameObject tail = new GameObject("Tail");
        tail.transform.position = new Vector3(-3f, 10f, 0f);
        body.tailRB = tail.AddComponent<Rigidbody>();
        body.tailRB.useGravity = false;
        WaggleTail waggle = tail.AddComponent<WaggleTail>();
        waggle.tailEnd = tail.AddComponent<CustoGravObject>();
        TailPushFromBody push = tail.AddComponent<TailPushFromBody>();
        push.shuBody = shu;
        push.tailRB = body.tailRB;
        body.tailQuillInstance = Quills(tail.transform, out body.tailQuillDispersal);
        body.mainQuillManager = body.quillInstance.gameObject.AddComponent<QuillManager>();
        body.tailQuillManager = body.tailQuillInstance.gameObject.AddComponent<QuillManager>();
        body.tailRenderer = Child("Tail Line", t).AddComponent<ShuTailRenderer>();
        body.tailRenderer.tailAnchor = body.tailRenderer.gameObject;
        body.tailRenderer.tail1 = Child("Tail Mid", t);
        body.tailRenderer.tail1.transform.position = new Vector3(-1.5f, 10.5f, 0f);
        body.tailRenderer.tail2 = tail;
        body.tailRenderer.tailMaterial = Host.NewMaterial("Tail");
        shu.myBody = body;
        shu.gameObject.SetActive(true);
        shu.rigidbody.angularVelocity = new Vector3(0f, 0f, 3f);

        Host.RunSeconds(0.5f);

        ShuProperties p = shu.Properties;
        Assert.Equal(p.MainBodyColour, body.mainBodyColourRenderer[0].sharedMaterial.GetColor("_Colour"));
        Assert.Equal(p.MainBodyColour, body.mainBodyColourSprites[0].color);
        Assert.Equal(p.SecondaryBodyColour, body.secondaryBodyColourSprites[0].color);
        Assert.Equal(p.FreckleColour, body.freckleColourSprites[0].color);
        Mesh quills = body.quillInstance.InstanceGameObject.GetComponent<MeshFilter>().sharedMesh;
        MeshMaker one = body.quillDispersal.quillSource.CreateMeshMaker();
        one.PrepMeshData();
        Assert.Equal(12 * one.Vertices.Length, quills.vertices.Length);
        Assert.Equal(12 * one.Triangles.Length, quills.triangles.Length);
        Assert.All(quills.colors, c => Assert.Contains(c, new[] { p.MainBodyColour, p.TertiaryBodyColour, p.FreckleColour }));
        Assert.NotEqual(0f, Host.MaterialFloat(body.quillInstance.InstanceRenderer.material, "_TwistBase"));
        Assert.True(body.tailRB.velocity.x < 0f);
        Assert.NotEqual(1f, waggle.tailEnd.gravMultiplier);
        // The line the renderer draws (the game keeps it to itself).
        Vectrosity.VectorLine line = (Vectrosity.VectorLine)typeof(ShuTailRenderer).GetField("theTail", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(body.tailRenderer);
        Assert.True((tail.transform.position - line.points3[line.points3.Length - 1]).magnitude < 1e-4f);
        Assert.True((body.tailRenderer.transform.position - line.points3[0]).magnitude < 1e-4f);

        body.Blink();
        Assert.True(body.eyes[0].IsPlaying("Eyes Blink"));
        body.FlySpikeActivate();
        Assert.True(body.flySpikes[0].gameObject.activeSelf);
        Assert.Equal("Shu Bits_2. Spike 00", body.flySpikes[0].spriteName);
    }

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
        File.Delete(saved);
        Shu shu = NewShu(Vector3.zero);
        shu.propertyFile = "Tuning Test";
        ShuPropertyEditor editor = shu.gameObject.AddComponent<ShuPropertyEditor>();
        shu.gameObject.SetActive(true);
        Host.Frame();
        Assert.Contains("Warning: The asset Shu Properties/'Tuning Test' was not found or could not be loaded.", Host.Log);

        shu.Properties.MaxJumpVelocity = 30f;
        Host.ClickGUIButton("Save");
        Assert.False(File.Exists(saved));
        Tab();
        Assert.True(editor.editorEnabled);
        Host.ClickGUIButton("Save");
        Host.ClickGUIButton("Defaults");
        Assert.Equal(22f, shu.Properties.MaxJumpVelocity);
        Host.ClickGUIButton("Reset");
        Assert.Equal(30f, shu.Properties.MaxJumpVelocity);
        Tab();
        Assert.False(editor.editorEnabled);
        File.Delete(saved);

        FolkTests.ResetScene();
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
        TouchSqueet.Properties = TouchSqueetProperties.Load();
        Assert.Equal(16f, TouchSqueet.Properties.MinJumpVelocity);
    }

    [Fact]
    public void TouchSqueetRollsWithTheArrowsAndJumpsWhenTheChargeIsReleasedOnTheGround()
    {
        FolkTests.ResetScene();
        TouchSqueet.Properties = TouchSqueetProperties.Default();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 1f);
        GameObject ball = new GameObject("Squeet");
        ball.transform.position = new Vector3(0f, 2f, 0f);
        ball.AddComponent<Rigidbody>().useGravity = false;
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<TouchSqueet>();

        Host.KeyDown(KeyCode.RightArrow);
        Host.RunSeconds(0.5f);
        Host.KeyUp(KeyCode.RightArrow);
        Assert.True(ball.rigidbody.velocity.x > 1f);
        Assert.True(ball.rigidbody.angularVelocity.z < 0f);

        Host.KeyDown(KeyCode.Space);
        Host.RunSeconds(0.75f);
        Assert.InRange(ball.transform.localScale.x, 2.2f, 2.3f);
        Host.KeyUp(KeyCode.Space);
        Host.Collide("Stay", ball, ground);
        Host.Frames(3);

        Assert.Equal(16f + 0.5f * 22f, ball.rigidbody.velocity.y, 0);
        Assert.Contains(Host.Log, l => l.StartsWith("Jump: norm (0.0, 1.0, 0.0), charge 0.5"));
    }

    [Fact]
    public void LongTailShuDragsItsTailToTheMouseAndLeapsAlongItOnRelease()
    {
        FolkTests.ResetScene();
        Host.SetScreen(800, 600);
        new GameObject("Planet").AddComponent<PlanetInstance>();
        GameObject rig = new GameObject("Camera Rig");
        Camera camera = Child("Main Camera", rig.transform).AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 5f, -20f);
        GameObject tailLong = new GameObject("Tail Long");
        Child("Fill Controller", tailLong.transform);
        GameObject tailShort = new GameObject("Tail Short");
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 1f);
        ShuLongTail shu = FolkTests.NewFolk<ShuLongTail>("Shu Folk", new Vector3(0f, 5f, 0f));
        shu.tag = "Player";
        shu.propertyFile = "Shu";
        shu.animationPrefab = Host.NewPrefab("Shu Animation").AddComponent<Animation>();
        PlayMakerFSM looks = shu.gameObject.AddComponent<PlayMakerFSM>();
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

        Assert.True(tailShort.activeSelf);
        Assert.Equal("Leaping", looks.ActiveStateName);
        Vector3 leap = shu.rigidbody.velocity;
        Assert.True(Vector3.Angle(leap, new Vector3(4f, 3f, 0f)) < 1f);
        Assert.Equal(16f + 0.5f * 22f, leap.magnitude, 0);

        ShuLongTailCameraPers follow = rig.AddComponent<ShuLongTailCameraPers>();
        follow.characterCamera = camera;
        Host.RunSeconds(0.5f);
        Assert.Equal(20f, camera.fieldOfView);
        Assert.True(rig.transform.position.y > shu.transform.position.y);
        Assert.InRange(camera.transform.position.z, -25f, -20.5f);

        ShuTailSnap snap = tailShort.AddComponent<ShuTailSnap>();
        tailShort.AddComponent<SphereCollider>();
        Host.Frame();
        tailShort.SendMessage("Pull");
        Assert.Equal(8f, snap.GetComponent<SpringJoint>().spring);
        tailShort.SendMessage("Release");
        Assert.Equal(200f, snap.GetComponent<SpringJoint>().spring);
        Assert.False(tailShort.GetComponent<Collider>().enabled);
        Host.RunSeconds(1.1f);
        Assert.Equal(2f, snap.GetComponent<SpringJoint>().spring);
    }
}
