/*
 * Builds PlayMaker FSMs by hand, the way scenes hold them, and runs the game's custom actions
 * inside them. These are the folk steering and sensing actions in a bird's brain, Shu's property
 * swap and relative spawn, Shu's face, particle and tutorial-hint actions, and actions that finish
 * at once when they have no folk or no target. Targets are given as a scene gives them: by FSM
 * variable name, by a fixed object, or left on use owner. Brain wires a folk's controller so its
 * FSM receives the folk in myFolk. Chain links the states, which move on by events, by FINISHED or
 * by the clock through Host.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// The game's PlayMaker actions in the FSMs a scene holds: the folk actions and the effect actions.
public class FsmActionTests
{
    // An action's target as a scene names it: "specify game object", by an FSM variable or by the object itself.
    static FsmOwnerDefault Named(string variable)
    {
        // Only the Name is set, so the action finds its object through the FSM variable of that
        // name when it runs; Target fixes the object when the action is made.
        return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject { Name = variable } };
    }

    static FsmOwnerDefault Target(Component c)
    {
        return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject { Value = c.gameObject } };
    }

    static FsmGameObject Var(string name)
    {
        // An FsmGameObject holding only a Name. Added to FsmVariables it declares a variable;
        // given to an action it refers to one.
        return new FsmGameObject { Name = name };
    }

    // A folk's PlayMaker brain ("Controller - <folk> AI"): the controller hands the FSM its folk in "myFolk".
    static PlayMakerFSM Brain(Folk folk, params NamedVariable[] variables)
    {
        GameObject go = new GameObject("Controller - " + folk.name + " AI");
        // The object stays inactive while its FSM and variables are added, so the FSM is complete
        // before anything on the object starts; the caller activates it.
        go.SetActive(false);
        go.AddComponent<FolkControllerPlayMaker>().manualFolkAssignment = folk;
        PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
        fsm.FsmVariables.Add(Var("myFolk"));
        fsm.FsmVariables.Add(Var("lastFolkCollidedWith"));
        foreach (NamedVariable v in variables) fsm.FsmVariables.Add(v);
        return fsm;
    }

    static void Chain(PlayMakerFSM fsm, string eventName, params string[] states)
    {
        // Each state is linked to the next on one event: Chain(f, e, A, B, C) adds A to B and B to
        // C, and fewer than two states add nothing.
        for (int i = 1; i < states.Length; i++) fsm.Fsm.AddTransition(states[i - 1], eventName, states[i]);
    }

    static Shu NewShu(Vector3 position)
    {
        Shu shu = FolkTests.NewFolk<Shu>("Shu Folk", position);
        shu.tag = "Player";
        // propertyFile is the file Shu starts with; FolkChangeProperties later switches it to the
        // airship file.
        shu.propertyFile = "Shu";
        shu.propertyFileAirShip = "Shu AirShip";
        shu.jumpEffects = new ParticleSystem[0];
        return shu;
    }

    static T Child<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        // Each child sits at its parent's origin.
        go.transform.localPosition = Vector3.zero;
        return go.AddComponent<T>();
    }

    static tk2dSpriteAnimator Part(string name, Transform parent, params string[] clips)
    {
        tk2dSpriteAnimator animator = Child<tk2dSpriteAnimator>(name, parent);
        // Each clip gets two frames named after it, at 10 fps, played once, so tests can check
        // IsPlaying by the clip names the face actions start.
        animator.clips = System.Array.ConvertAll(clips, c => new tk2dSpriteAnimationClip { name = c, fps = 10f, frames = new[] { c + " 1", c + " 2" }, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once });
        return animator;
    }

    // Shu's body as its prefab holds it, cut to its face (eyes, mouth, freckles on a face the body turns) and
    // the quills and tail line that Shu's Init hands its colours to.
    static ShuBody Body(Shu shu)
    {
        Transform t = shu.transform;
        ShuBody body = Child<ShuBody>("Body", t);
        body.faceTransform = Child<tk2dSprite>("Face", body.transform).transform;
        // Eyes, mouth and freckles hang on faceTransform, the transform the face rotation turns;
        // the spikes hang on Shu itself.
        body.eyes = new[] { Part("Eyes", body.faceTransform, "Eyes Blink", "Eyes Hide", "Eyes Show") };
        body.mouth = new[] { Part("Mouth", body.faceTransform, "Mouth Hide", "Mouth Show") };
        body.freckles = new[] { Part("Freckles", body.faceTransform, "Freckles Hide", "Freckles Show") };
        body.spikes = new[] { Part("Spikes", t, "Spike Open") };
        body.eyeGlints = new tk2dSpriteAnimator[0];
        body.mainBodyColourRenderer = new Renderer[0];
        body.mainBodyColourSprites = body.secondaryBodyColourSprites = body.freckleColourSprites = new tk2dSprite[0];
        RingsMB quill = Child<RingsMB>("Quills", t);
        // Main and tail quills share one dispersal, instantiator and manager on a single object: a
        // one-ring, four-segment source dispersed into 3 quills.
        quill.segments = quill.includedSegments = 4;
        quill.rings = 1;
        body.quillDispersal = body.tailQuillDispersal = quill.gameObject.AddComponent<ShuQuillDispersalMB>();
        body.quillDispersal.quillSource = quill;
        body.quillDispersal.numQuills = 3;
        body.quillInstance = body.tailQuillInstance = quill.gameObject.AddComponent<MeshInstantiator>();
        body.quillInstance.meshProducer = body.quillDispersal;
        body.mainQuillManager = body.tailQuillManager = quill.gameObject.AddComponent<QuillManager>();
        body.tailRB = shu.rigidbody;
        body.tailRenderer = Child<ShuTailRenderer>("Tail Line", t);
        body.tailRenderer.tailAnchor = body.tailRenderer.tail1 = body.tailRenderer.tail2 = body.tailRenderer.gameObject;
        body.tailRenderer.tailMaterial = Host.NewMaterial("Tail");
        shu.myBody = body;
        return body;
    }

    [Fact]
    public void BirdsBrainSetsItsControlsFollowsAFriendKeepsItsHeightAndSensesTheWorld()
    {
        FolkTests.ResetScene();
        WorldInstance earth = FolkTests.World(20f);
        FloatingFolk bird = FolkTests.NewFolk<FloatingFolk>("Bird", new Vector3(0f, 26f, 0f));
        GiraffeFolk friend = FolkTests.NewFolk<GiraffeFolk>("Friend", new Vector3(6f, 29f, 0f));
        GameObject perch = new GameObject("Perch");
        // The perch lies 8 the other way from the bird, at the bird's height.
        perch.transform.position = new Vector3(-8f, 26f, 0f);
        FsmFloat stick = new FsmFloat { Name = "stick" }, height = new FsmFloat { Name = "height" };
        FsmBool dry = new FsmBool { Name = "dry" };
        PlayMakerFSM brain = Brain(bird, Var("friend"), Var("perch"), stick, height, dry);
        // Set Controls sets both sticks, charge and shake, and reads the horizontal stick back
        // into stick. Only the shake action runs every frame, so after the test clears charge and
        // shake, only shake is set again.
        brain.Fsm.AddState("Set Controls",
            new FolkHorizontalInputToValue { myFolk = Named("myFolk"), stickValue = 0.5f },
            new FolkVerticalInputToValue { myFolk = Named("myFolk"), stickValue = 0.25f },
            new FolkActionInputToValue { myFolk = Named("myFolk"), actionValue = new FsmBool { Value = true } },
            new FolkShakeInputToValue { myFolk = Named("myFolk"), actionValue = new FsmBool { Value = true }, everyFrame = new FsmBool { Value = true } },
            new FolkGetHorizontalAxis { myFolk = Named("myFolk"), stickValue = new FsmFloat { Name = "stick" } });
        // Follow writes the friend's height above the bird into height on entry. It then steers
        // both sticks toward the friend, from 0.2 to 1 over distances up to 10, adding half of the
        // friend's own stick.
        brain.Fsm.AddState("Follow",
            new FolkGetDistanceVertical { myFolk = Named("myFolk"), targetFolk = Var("friend"), distanceVert = new FsmFloat { Name = "height" } },
            new FolkHorizontalInputTowardFolk { myFolk = Named("myFolk"), targetFolk = Var("friend"), stickValueMin = 0.2f, stickValueMax = 1f, distanceMax = 10f, targetStickAddition = 0.5f },
            new FolkVerticalInputTowardFolk { myFolk = Named("myFolk"), targetFolk = Var("friend"), stickValueMin = 0.2f, stickValueMax = 1f, distanceMax = 10f, targetStickAddition = 0.5f });
        brain.Fsm.AddState("Hover",
            new FolkVerticalStayAboveTerrain { myFolk = Named("myFolk"), minHeight = 3f, maxHeight = 6f },
            new FolkHorizontalInputTowardObject { myFolk = Named("myFolk"), targetObj = Var("perch"), multiplierValue = 1f });
        brain.Fsm.AddState("Dive",
            new FolkVerticalSayBelowHeight { myFolk = Named("myFolk"), minHeight = 2f, maxHeight = 4f },
            new FolkIsAboveWater { myFolk = Named("myFolk"), isItAboveWater = new FsmBool { Name = "dry" } });
        brain.Fsm.AddState("Over Water", new FolkVerticalSayAboveWater { myFolk = Named("myFolk"), maxHeight = 12f });
        Chain(brain, "Next", "Set Controls", "Follow", "Hover", "Dive", "Over Water");
        brain.FsmVariables.GetFsmGameObject("friend").Value = friend.gameObject;
        brain.FsmVariables.GetFsmGameObject("perch").Value = perch;
        foreach (GameObject go in new[] { bird.gameObject, friend.gameObject, brain.gameObject }) go.SetActive(true);

        Host.Frame();
        Assert.True(bird.Control_Charge && bird.Control_Shake);
        Assert.Equal(new Vector2(0.5f, 0.25f), new Vector2(bird.Control_HorizontalAxis, bird.Control_VerticalAxis));
        Assert.Equal(0.5f, stick.Value);
        bird.Control_Charge = bird.Control_Shake = false;
        Host.Frame();
        Assert.False(bird.Control_Charge);
        Assert.True(bird.Control_Shake);
        Assert.Equal("Set Controls", brain.ActiveStateName);

        // The friend 6 along the bird's tangent and 3 above it, its own stick at 0.4.
        friend.Control_HorizontalAxis = 0.4f;
        brain.SendEvent("Next");
        // SendEvent enters Follow at once, so height is already set before any frame runs.
        Assert.Equal(3f, height.Value, 1);
        Host.Frame();
        // Horizontally, 6 of 10 away gives 0.2 + 0.6·0.8 = 0.68, plus 0.5·0.4 from the friend's
        // stick. Vertically, 3 of 10 gives 0.2 + 0.3·0.8 = 0.44, and the friend's vertical stick
        // of 0 adds nothing.
        Assert.Equal(0.68f + 0.5f * 0.4f, bird.Control_HorizontalAxis, 2);
        Assert.Equal(0.44f, bird.Control_VerticalAxis, 2);
        Host.RunSeconds(2.5f);
        // After 2.5 s of following, the bird is within 1 of the friend.
        Assert.True((friend.transform.position - bird.transform.position).magnitude < 1f);

        brain.SendEvent("Next");
        Host.RunSeconds(3f);
        // The perch lies behind the bird along its tangent, so Hover's full stick reads -1. After
        // 3 s the bird is within 0.5 of the perch along the tangent.
        Assert.Equal(-1f, bird.Control_HorizontalAxis);
        Assert.True(Mathf.Abs(Vector3.Dot(perch.transform.position - bird.transform.position, bird.LastPlanetTangent)) < 0.5f);
        Assert.InRange(bird.DistanceOffWorldSurface, 5f, 6.5f);

        brain.SendEvent("Next");
        Host.RunSeconds(3f);
        Assert.InRange(bird.DistanceOffWorldSurface, 1.4f, 2.5f);
        // FolkIsAboveWater has written true into the dry variable.
        Assert.True(dry.Value);

        brain.SendEvent("Next");
        Host.RunSeconds(3f);
        // With a water level of 15, the bird ends 11 to 13 above the water, 26 to 28 from the
        // centre.
        Assert.InRange(bird.DistanceFromWorldCentre - earth.terrainDescription.waterLevel, 11f, 13f);
        // No step may have added anything to Host.Errors.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShusOwnFsmSwapsItsPropertiesAndSpawnsACoinBesideItOnItsPlanet()
    {
        FolkTests.ResetScene();
        GameObject planet = new GameObject("Planet");
        planet.transform.position = new Vector3(100f, 0f, 0f);
        // The coin's expected distance of 22 from the planet's centre is this radius of 20 plus
        // the spawn's 2.
        planet.AddComponent<PlanetInstance>().ApplyNoiseModule(new LibNoise.Unity.Generator.Const(0.0), 20f, 0f, Vector3.zero);
        GameObject coin = Host.NewPrefab("Coin");
        Shu shu = NewShu(new Vector3(100f, 21f, 0f));
        // "Use owner" targets: the FSM's own object, Shu.
        PlayMakerFSM own = shu.gameObject.AddComponent<PlayMakerFSM>();
        own.FsmVariables.Add(Var("coin"));
        own.Fsm.AddState("Rolling");
        // Both Power Up actions finish on entry, so FINISHED takes the FSM on to Powered within
        // the same broadcast.
        own.Fsm.AddState("Power Up", new FolkChangeProperties { newProperties = new FsmString { Value = "Shu AirShip" } },
            new FolkSpawnObjectRelative { prefabToSpawn = new FsmGameObject { Value = coin }, instance = Var("coin"), angleAroundThePlanet = -45f, displacementAbovePlanet = 2f });
        own.Fsm.AddState("Powered");
        // With one event and two states, Chain adds only Rolling to Power Up on the Power Up
        // event.
        Chain(own, "Power Up", "Rolling", "Power Up");
        Chain(own, "FINISHED", "Power Up", "Powered");
        shu.stateMachines.Add(own);
        shu.gameObject.SetActive(true);
        Host.Frame();
        // MaxUpDownPush is 0 under the Shu property file and 9 after the swap to Shu AirShip.
        Assert.Equal(0f, shu.Properties.MaxUpDownPush);

        PlayMakerFSM.BroadcastEvent("Power Up");

        Assert.Equal("Powered", own.ActiveStateName);
        Assert.Equal(9f, shu.Properties.MaxUpDownPush);
        Assert.Equal("Shu AirShip", shu.propertyFile);
        Transform spawned = own.FsmVariables.GetFsmGameObject("coin").Value.transform;
        Assert.Equal("Coin(Clone)", spawned.name);
        // 45 degrees clockwise round the planet from Shu, 2 above its surface, standing up from it.
        Vector3 outward = new Vector3(1f, 1f, 0f).normalized;
        Assert.True((spawned.position - (planet.transform.position + outward * 22f)).magnitude < 1e-3f);
        Assert.True((spawned.up - outward).magnitude < 1e-3f);
    }

    [Fact]
    public void ShusFaceTurnsAfterItStaysStillBlinksHidesOnAJumpAndItsEffectsPlay()
    {
        FolkTests.ResetScene();
        Shu shu = NewShu(new Vector3(0f, 10f, 0f));
        shu.OrientedToWorldPositionedToMe = new GameObject("Oriented To World").transform;
        ShuBody body = Body(shu);
        ParticleSystem dust = Child<ParticleSystem>("Dust", shu.transform);
        Host.SetParticleTiming(dust, 1f, true, 1f, false);
        // The face FSM on Shu names its body, dust and spikes ("specify game object"), as these actions read them.
        PlayMakerFSM blink = shu.gameObject.AddComponent<PlayMakerFSM>();
        // Both blink intervals are 1 s, so blinking runs at the first frame, has stopped by 0.25 s
        // and has started again by about 1.05 s.
        blink.Fsm.AddState("Blink", new ShuBlinkAnimation { gameObject = Target(body), minBlinkInterval = 1f, maxBlinkInterval = 1f });
        PlayMakerFSM face = shu.gameObject.AddComponent<PlayMakerFSM>();
        face.Fsm.AddState("Watch", new ShuFaceShouldRotate { animationObj = Target(body), characterObj = Target(shu), waitTime = 2f });
        face.Fsm.AddState("Turn", new ShuFaceRotate { animationObj = Target(body) });
        face.Fsm.AddState("Show", new ShuFaceShow { animationObj = Target(body) }, new ParticleEffectStop { particleSystemObj = Target(dust) });
        face.Fsm.AddState("Jump", new ShuFaceHide { animationObj = Target(body) }, new ParticleEffectPlay { particleSystemObj = Target(dust) },
            new TK2DPlaySpriteAnimation { sprite = Target(body.spikes[0]), animationName = new FsmString { Value = "Spike Open" } });
        // On FINISHED the face loops from Watch to Turn to Show and back to Watch. OnJump leaves
        // Watch for Jump, and OnCollision brings Jump back to Show.
        Chain(face, "FINISHED", "Watch", "Turn", "Show", "Watch");
        Chain(face, "OnJump", "Watch", "Jump");
        Chain(face, "OnCollision", "Jump", "Show");
        // A hint that fades in for half a second, stays a second, fades out for half a second.
        UILabel hint = new GameObject("Hint Label").AddComponent<UILabel>();
        PlayMakerFSM tutorial = new GameObject("Tutorial").AddComponent<PlayMakerFSM>();
        tutorial.Fsm.AddState("Hint", new NGUIFadeTextInAndOut { labelObj = Target(hint), fadeInTime = 0.5f, displayTime = 1f, fadeOutTime = 0.5f });
        tutorial.Fsm.AddState("Done");
        Chain(tutorial, "FINISHED", "Hint", "Done");
        // Shu lies turned a third of a turn from the world's up: its face should turn back to it.
        shu.transform.rotation = Quaternion.Euler(0f, 0f, -120f);
        shu.gameObject.SetActive(true);

        Host.Frame();
        Assert.True(body.eyes[0].IsPlaying("Eyes Blink"));
        Host.RunSeconds(0.25f);
        // Halfway through the 0.5 s fade-in, the alpha is about 0.5.
        Assert.InRange(hint.alpha, 0.45f, 0.6f);
        Assert.False(body.eyes[0].Playing);
        Host.RunSeconds(0.8f);
        Assert.True(body.eyes[0].IsPlaying("Eyes Blink"));
        Assert.True(hint.alpha >= 1f);
        // A roll restarts the wait for stillness.
        shu.rigidbody.velocity = new Vector3(1f, 0f, 0f);
        Host.Frame();
        shu.rigidbody.velocity = Vector3.zero;
        // One second after the roll, Watch has not finished its 2 s wait, so the face is unturned.
        // The 2 s hint (0.5 + 1 + 0.5) has ended by about 2.05 s, and the tutorial is Done.
        Host.RunSeconds(1f);
        Assert.Equal("Watch", face.ActiveStateName);
        Assert.Equal(Quaternion.identity, body.faceTransform.localRotation);
        Assert.Equal("Done", tutorial.ActiveStateName);
        Assert.True(hint.alpha <= 0f);
        Host.RunSeconds(1.2f);
        Assert.Equal("Watch", face.ActiveStateName);
        // 1.2 s more passes the wait. The face has turned +120 degrees locally, undoing Shu's -120
        // degree roll, and Show has started the mouth and freckles.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 0f, 120f), body.faceTransform.localRotation) < 0.01f);
        Assert.True(body.mouth[0].IsPlaying("Mouth Show") && body.freckles[0].IsPlaying("Freckles Show"));

        // SendEvent runs the Jump state's actions at once: the face hides, the dust starts and the
        // spikes open.
        face.SendEvent("OnJump");
        Assert.True(body.mouth[0].IsPlaying("Mouth Hide") && body.freckles[0].IsPlaying("Freckles Hide"));
        Assert.True(body.spikes[0].IsPlaying("Spike Open"));
        Assert.True(dust.isPlaying);
        // OnCollision enters Show, which stops the dust and shows the face; Show finishes, so the
        // FSM is back in Watch within the same call.
        face.SendEvent("OnCollision");
        Assert.False(dust.isPlaying);
        Assert.True(body.mouth[0].IsPlaying("Mouth Show"));
        Assert.Equal("Watch", face.ActiveStateName);
        Assert.Empty(Host.Errors);
    }

    // The effect actions left on "use owner", their default, act on their FSM's own object; the hint fades in again
    // when its state is entered again.
    [Fact]
    public void EffectActionsOnUseOwnerActOnTheirFsmsObjectAndTheHintFadesOnEachEntry()
    {
        FolkTests.ResetScene();
        Shu shu = NewShu(new Vector3(0f, 10f, 0f));
        ShuBody body = Body(shu);
        // This FSM sits on the body and its actions have no target, so use owner means the body.
        // The hide runs right after the blink, so the first frame has the eyes blinking and the
        // mouth hidden.
        body.gameObject.AddComponent<PlayMakerFSM>().Fsm.AddState("Blink", new ShuBlinkAnimation { minBlinkInterval = 1f, maxBlinkInterval = 1f }, new ShuFaceHide());
        ParticleSystem dust = Child<ParticleSystem>("Dust", shu.transform);
        Host.SetParticleTiming(dust, 1f, true, 1f, false);
        PlayMakerFSM puff = dust.gameObject.AddComponent<PlayMakerFSM>();
        puff.Fsm.AddState("Play", new ParticleEffectPlay());
        puff.Fsm.AddState("Playing");
        puff.Fsm.AddState("Stop", new ParticleEffectStop());
        // Play starts the dust on entry and finishes into Playing, which waits for Land to reach
        // Stop.
        Chain(puff, "FINISHED", "Play", "Playing");
        Chain(puff, "Land", "Playing", "Stop");
        UILabel hint = new GameObject("Hint Label").AddComponent<UILabel>();
        PlayMakerFSM tutorial = hint.gameObject.AddComponent<PlayMakerFSM>();
        tutorial.Fsm.AddState("Hint", new NGUIFadeTextInAndOut { fadeInTime = 0.5f, displayTime = 1f, fadeOutTime = 0.5f });
        tutorial.Fsm.AddState("Done");
        Chain(tutorial, "FINISHED", "Hint", "Done");
        Chain(tutorial, "Again", "Done", "Hint");
        shu.gameObject.SetActive(true);

        Host.Frame();
        Assert.True(body.eyes[0].IsPlaying("Eyes Blink") && body.mouth[0].IsPlaying("Mouth Hide"));
        Assert.True(dust.isPlaying);
        puff.SendEvent("Land");
        Assert.False(dust.isPlaying);
        // 2.2 s covers the 2 s of fading in, showing and fading out, so the tutorial has reached
        // Done.
        Host.RunSeconds(2.2f);
        Assert.Equal("Done", tutorial.ActiveStateName);
        tutorial.SendEvent("Again");
        Host.RunSeconds(0.25f);
        // Entering Hint again restarts the fade, so the alpha is back near 0.5 instead of staying
        // where the last fade-out left it.
        Assert.InRange(hint.alpha, 0.45f, 0.6f);
        Assert.Empty(Host.Errors);
    }

    // "Use owner" on an object with no folk, and steering with no target: each action finishes on entry, the state
    // moves on, and none is updated after.
    [Fact]
    public void ActionsWithNoFolkOrNoTargetFinishOnEntry()
    {
        FolkTests.ResetScene();
        GiraffeFolk folk = FolkTests.NewFolk<GiraffeFolk>("Giraffe", new Vector3(0f, 30f, 0f));
        // friend is declared but left empty, so both steering actions have no target.
        PlayMakerFSM brain = Brain(folk, Var("friend"));
        brain.Fsm.AddState("Steer", new FolkHorizontalInputTowardFolk { myFolk = Named("myFolk"), targetFolk = Var("friend"), stickValueMin = 1f, stickValueMax = 1f },
            new FolkVerticalInputTowardFolk { myFolk = Named("myFolk"), targetFolk = Var("friend"), stickValueMin = 1f, stickValueMax = 1f });
        brain.Fsm.AddState("Idle");
        Chain(brain, "FINISHED", "Steer", "Idle");
        PlayMakerFSM signpost = new GameObject("Signpost").AddComponent<PlayMakerFSM>();
        // The signpost holds no folk, so the height and water actions left on use owner find none.
        signpost.Fsm.AddState("Keep Height", new FolkVerticalStayAboveTerrain(), new FolkVerticalSayBelowHeight(), new FolkVerticalSayAboveWater(), new FolkIsAboveWater());
        signpost.Fsm.AddState("Idle");
        Chain(signpost, "FINISHED", "Keep Height", "Idle");
        folk.gameObject.SetActive(true);
        brain.gameObject.SetActive(true);

        // The first frame enters both FSMs, and since each action finishes on entry, they move
        // straight to Idle. The second frame shows whether any action is still updated. The sticks
        // stay at 0.
        Host.Frames(2);

        Assert.Equal("Idle", brain.ActiveStateName);
        Assert.Equal("Idle", signpost.ActiveStateName);
        Assert.Equal(Vector2.zero, new Vector2(folk.Control_HorizontalAxis, folk.Control_VerticalAxis));
        Assert.Empty(Host.Errors);
    }
}
