/*
 * Builds folk scenes by hand, the way the game's scenes and prefabs hold them, and checks the folk
 * core and its controllers. The static helpers are shared with FsmActionTests. World loads a
 * planet through its recycling centre, NewFolk and HumanInput make inactive objects that callers
 * finish before activating them, and Steer hands a controller its folk. The tests cover a
 * PlayMaker-driven giraffe falling onto a world and bumping a turtle, human input mapping,
 * collision kinds, looks and tints, character frame switching and a flying motor.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// The folk: core and controllers with the human input rules and the collision kinds, looks, flying steering.
public class FolkTests
{
    // A fresh scene (WorldTests.ResetScene), input given to Shu.
    internal static void ResetScene()
    {
        WorldTests.ResetScene();
        // ShuControl is set after the base reset because the human input controller only turns
        // input into controls in that mode; under MenuControl every control reads zero.
        GameState.inputMode = GameState.InputMode.ShuControl;
    }

    // A world at the origin as its recycling centre hands it out: its cells built on the prefab by the editor's
    // BuildCellStuff, then loaded through its ticket.
    internal static WorldInstance World(float radius)
    {
        GameObject world = Host.NewPrefab("Earth 2");
        world.AddComponent<RecycleableItem>();
        NoiseModuleComponent noise = world.AddComponent<NoiseModuleComponent>();
        noise.frequency = 0.2;
        WorldBaseTerrainDescription terrain = world.AddComponent<WorldBaseTerrainDescription>();
        terrain.noiseModuleComponent = noise;
        terrain.baseRadius = radius;
        // With the radius of 20 used here, the water level is 15, the height the bird's Over Water
        // state is measured from in FsmActionTests.
        terrain.waterLevel = radius - 5f;
        terrain.terrainMaterial = Host.NewMaterial("Terrain");
        terrain.terrainFillMaterial = Host.NewMaterial("Terrain Fill");
        WorldInstance prefab = world.AddComponent<WorldInstance>();
        prefab.worldName = "Earth 2";
        prefab.terrainDescription = terrain;
        // BuildCellStuff runs on the prefab before it is registered, so the instance created below
        // is made from a prefab that already holds its cells; callers read WorldCells[0] from it.
        prefab.BuildCellStuff();
        TestScene.Centre("RC_Earth 2", world);
        WorldInstance wi = RecyclingCentre.CreateNew("RC_Earth 2", Vector3.zero, Quaternion.identity, 0).GetComponent<WorldInstance>();
        // One frame runs before returning, so the world's components have started when the caller
        // places folk on it.
        Host.Frame();
        return wi;
    }

    // A folk as a scene holds one, left inactive for the caller to finish: a body without world gravity (the
    // folk's own CustoGravObject pulls it) and a collider.
    internal static T NewFolk<T>(string name, Vector3 position) where T : Folk
    {
        GameObject go = new GameObject(name);
        // The object is inactive while its components are added. The folk's start-up therefore
        // waits until the caller has set its remaining fields and calls SetActive(true).
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<SphereCollider>();
        return go.AddComponent<T>();
    }

    // The human input controller as the main scene holds it ("Controller - Ball Human Input", with its Entity, whose
    // label a scene file holds as an empty string). It is made before the folk it steers, so it reads the input
    // first in each frame; Steer then gives it its folk.
    internal static FolkControllerHumanInput HumanInput()
    {
        GameObject go = new GameObject("Controller - Ball Human Input");
        go.SetActive(false);
        go.AddComponent<Entity>().uniqueLabel = "";
        return go.AddComponent<FolkControllerHumanInput>();
    }

    internal static void Steer(FolkControllerHumanInput input, Folk folk)
    {
        // The folk is assigned while the controller is still inactive, so it is already there when
        // the controller first runs; activation is the last step.
        input.manualFolkAssignment = folk;
        input.gameObject.SetActive(true);
    }

    // A point resting on a cell's collision box, by the given height.
    internal static Vector3 Above(WorldCell cell, float height)
    {
        // The point is the top of the cell collider's bounds plus the height, with z set to 0
        // rather than taken from the bounds.
        Bounds b = cell.collisionObj.GetComponent<Collider>().bounds;
        return new Vector3(b.center.x, b.max.y + height, 0f);
    }

    [Fact]
    public void GiraffeOnAWorldIsPulledDownSteeredByItsControllerAndToldOfOtherFolk()
    {
        ResetScene();
        WorldInstance earth = World(20f);
        GameObject giraffePrefab = Host.NewPrefab("Giraffe");
        giraffePrefab.AddComponent<Rigidbody>().useGravity = false;
        giraffePrefab.AddComponent<SphereCollider>();
        giraffePrefab.AddComponent<CustoGravObject>();
        // The prefab sits 30 from the centre of a radius-20 world, so after a second of
        // CustoGravObject's pull it is still falling, at more than 10 toward the world.
        giraffePrefab.transform.position = new Vector3(0f, 30f, 0f);
        PlayMakerFSM moods = giraffePrefab.AddComponent<PlayMakerFSM>();
        moods.Fsm.AddState("Calm");
        moods.Fsm.AddState("Bumped");
        // The moods FSM moves to Bumped on OnCollision, which the giraffe is expected to pass to
        // the FSMs in its stateMachines when it hits the turtle.
        moods.Fsm.AddTransition("Calm", "OnCollision", "Bumped");
        giraffePrefab.AddComponent<GiraffeFolk>().stateMachines.Add(moods);
        GameObject controllerPrefab = Host.NewPrefab("Controller - Giraffe AI");
        controllerPrefab.AddComponent<FolkControllerPlayMaker>();
        PlayMakerFSM brain = controllerPrefab.AddComponent<PlayMakerFSM>();
        brain.FsmVariables.Add(new FsmGameObject { Name = "myFolk" });
        brain.FsmVariables.Add(new FsmGameObject { Name = "lastFolkCollidedWith" });
        // The Wander state's one action sets the horizontal stick of the folk held in myFolk to 1.
        // The controller fills myFolk, so the giraffe reads Control_HorizontalAxis 1 after the
        // run.
        FolkHorizontalInputToValue steer = new FolkHorizontalInputToValue();
        steer.myFolk.OwnerOption = OwnerDefaultOption.SpecifyGameObject;
        steer.myFolk.GameObject.Name = "myFolk";
        steer.stickValue.Value = 1f;
        brain.Fsm.AddState("Wander", steer);
        brain.Fsm.AddState("Met Someone");
        brain.Fsm.AddTransition("Wander", "Collided with Folk", "Met Someone");
        // The manager holds only prefabs. The giraffe is later found in Folk.MasterFolkList and as
        // the controller's MyFolk, so the manager is expected to spawn both and pair them.
        FolkManager manager = new GameObject("Folk Manager").AddComponent<FolkManager>();
        manager.folkRootPrefab.Add(giraffePrefab);
        manager.folkControllers.Add(controllerPrefab.GetComponent<FolkController>());
        TurtleFolk turtle = NewFolk<TurtleFolk>("Relic Turtle", new Vector3(4f, 30f, 0f));
        // The turtle starts tilted 60 degrees. At 90 degrees a second, KeepRelicUpright has a
        // second to bring its up within about 18 degrees of LastUpVector (a dot of at least 0.95).
        turtle.transform.rotation = Quaternion.Euler(0f, 0f, -60f);
        turtle.gameObject.AddComponent<KeepRelicUpright>().rotationSpeed = 90f;
        turtle.gameObject.SetActive(true);
        GameObject story = new GameObject("Turtle Story Actor");
        story.SetActive(false);
        story.AddComponent<Entity>().uniqueLabel = "";
        // The entity controller is given the turtle directly, and its Entity's controlRoot then
        // points at the turtle's object.
        story.AddComponent<FolkControllerEntity>().manualFolkAssignment = turtle;
        story.SetActive(true);

        Host.RunSeconds(1f);

        // The giraffe was spawned by the manager, not held from setup, so it is looked up in the
        // master list.
        GiraffeFolk giraffe = (GiraffeFolk)Folk.MasterFolkList.Find(f => f is GiraffeFolk);
        FolkControllerPlayMaker controller = Object.FindObjectOfType<FolkControllerPlayMaker>();
        Assert.Contains(turtle, Folk.MasterFolkList);
        Assert.Same(turtle.gameObject, story.GetComponent<Entity>().controlRoot);
        Assert.Same(giraffe, controller.MyFolk);
        Assert.Same(earth, giraffe.LastNearestWorld);
        Assert.True(giraffe.InAtmosphere);
        Assert.True(Vector3.Dot(giraffe.rigidbody.velocity, -giraffe.LastUpVector) > 10f);
        Assert.Equal(1f, giraffe.Control_HorizontalAxis);
        Assert.True(Vector3.Dot(turtle.transform.up, turtle.LastUpVector) >= 0.95f);

        // The collision is fed in by hand. After one frame the giraffe records WithOtherFolk, the
        // brain moves to Met Someone with lastFolkCollidedWith set to the turtle, and the moods
        // FSM has taken OnCollision.
        Host.Collide("Enter", giraffe.gameObject, turtle.gameObject);
        Host.Frame();

        Assert.Equal(CollisionType.WithOtherFolk, giraffe.LastCollisionType);
        Assert.Equal("Met Someone", controller.GetComponent<PlayMakerFSM>().ActiveStateName);
        Assert.Same(turtle.gameObject, controller.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("lastFolkCollidedWith").Value);
        Assert.Equal("Bumped", giraffe.GetComponent<PlayMakerFSM>().ActiveStateName);
    }

    [Fact]
    public void HumanInputBecomesControlsOnlyWhileShuHasControl()
    {
        ResetScene();
        FolkControllerHumanInput input = HumanInput();
        GiraffeFolk folk = NewFolk<GiraffeFolk>("Giraffe", Vector3.zero);
        folk.gameObject.SetActive(true);
        Steer(input, folk);
        Host.Frame();
        // Being steered by the human input controller tags the folk Player and points the
        // controller's Entity at it.
        Assert.Equal("Player", folk.tag);
        Assert.Same(folk.gameObject, input.GetComponent<Entity>().controlRoot);

        // A sideways acceleration of +3 alone does not shake; the swing to -3 in the next frame
        // sets Control_Shake.
        Host.Acceleration = new Vector3(3f, -1f, 0f);
        Host.Frame();
        Assert.False(folk.Control_Shake);
        Host.Acceleration = new Vector3(-3f, -1f, 0f);
        Host.Frame();
        Assert.True(folk.Control_Shake);
        float tilt = 20f * Mathf.Deg2Rad;
        // A steady tilt of 20 degrees from straight down clears the shake and gives a full stick
        // of 1.
        Host.Acceleration = new Vector3(Mathf.Sin(tilt), -Mathf.Cos(tilt), 0f);
        Host.Frame();
        Assert.False(folk.Control_Shake);
        Assert.Equal(1f, folk.Control_HorizontalAxis, 3);
        // With the tilt still giving 1, an axis of -0.5 leaves 0.5; with an axis of 1 the stick
        // stays at 1, not 2.
        Host.SetAxis("Horizontal", -0.5f);
        Host.Frame();
        Assert.Equal(0.5f, folk.Control_HorizontalAxis, 3);
        Host.SetAxis("Horizontal", 1f);
        Host.SetAxis("Vertical", -1f);
        Host.Frame();
        Assert.Equal(1f, folk.Control_HorizontalAxis);
        Assert.Equal(-1f, folk.Control_VerticalAxis);

        // A touch in its Began phase sets Charge. In the next frame the Eat button sets Eat, and
        // Charge is false again.
        Host.SetTouch(0, new Vector2(100f, 100f), Vector2.zero, TouchPhase.Began);
        Host.Frame();
        Assert.True(folk.Control_Charge);
        Host.ButtonDown("Eat");
        Host.Frame();
        Assert.True(folk.Control_Eat);
        Assert.False(folk.Control_Charge);

        // Under MenuControl every control is expected to read 0 or false, even with Shake pressed
        // in that frame.
        GameState.inputMode = GameState.InputMode.MenuControl;
        Host.ButtonDown("Shake");
        Host.Frame();
        Assert.Equal(0f, folk.Control_HorizontalAxis);
        Assert.Equal(0f, folk.Control_VerticalAxis);
        Assert.False(folk.Control_Charge || folk.Control_Eat || folk.Control_Shake);
    }

    [Fact]
    public void CollisionsAreClassifiedByWhatWasHit()
    {
        ResetScene();
        WorldInstance earth = World(20f);
        GiraffeFolk folk = NewFolk<GiraffeFolk>("Giraffe", Above(earth.WorldCells[0], 1f));
        folk.gameObject.AddComponent<FolkFinder>().MyFolk = folk;
        folk.gameObject.SetActive(true);
        GameObject wall = new GameObject("Wall");
        wall.transform.position = folk.transform.position + new Vector3(2f, 0f, 0f);
        wall.AddComponent<BoxCollider>();
        Host.Frame();

        // Hitting a cell's collisionObj counts as Terrain, with a normal close to the folk's up.
        // The plain box 2 to the right counts as Unknown, with its normal pointing back at the
        // folk, Vector3.left.
        Host.Collide("Enter", folk.gameObject, earth.WorldCells[0].collisionObj);
        Assert.Equal(CollisionType.Terrain, folk.LastCollisionType);
        Assert.True(Vector3.Dot(folk.LastCollisionNormal, folk.LastUpVector) > 0.95f);
        Host.Collide("Enter", folk.gameObject, wall);
        Assert.Equal(CollisionType.Unknown, folk.LastCollisionType);
        Assert.Equal(Vector3.left, folk.LastCollisionNormal);

        // Forcing None and then Water leaves the last type at Unknown, and the rigidbody stays
        // unconstrained.
        folk.ForceRecordCollision(Vector3.up, CollisionType.None);
        folk.ForceRecordCollision(Vector3.up, CollisionType.Water);
        Assert.Equal(CollisionType.Unknown, folk.LastCollisionType);
        Assert.Equal(RigidbodyConstraints.None, folk.rigidbody.constraints);

        GameObject pond = new GameObject("Pond");
        // The soft-body trigger sits 2 below the folk, which enters it moving down at 4.
        pond.transform.position = folk.transform.position - folk.LastUpVector * 2f;
        pond.AddComponent<BoxCollider>().isTrigger = true;
        pond.AddComponent<FolkSoftBody>();
        Host.Frame();
        folk.rigidbody.velocity = -folk.LastUpVector * 4f;
        Host.Trigger("Enter", pond, folk.gameObject);
        Host.Frame();

        Assert.Equal(CollisionType.SoftBody, folk.LastCollisionType);
        // The soft body keeps part of the fall, set by Density: the vertical speed becomes -4 +
        // 4·(Density·0.5 + 0.5), so Density 0 gives -2 and Density 1 gives 0. Constraints are then
        // applied to the rigidbody.
        Assert.Equal(-4f + 4f * (folk.Density * 0.5f + 0.5f), Vector3.Dot(folk.rigidbody.velocity, folk.LastUpVector), 3);
        Assert.NotEqual(RigidbodyConstraints.None, folk.rigidbody.constraints);

        // The ledge is made only after a PlanetInstance exists and has run a frame.
        new GameObject("Planet").AddComponent<PlanetInstance>();
        Host.Frame();
        GameObject ledge = new GameObject("Ledge");
        ledge.transform.position = folk.transform.position;
        ledge.AddComponent<FolkFakeOneWayCollider>();
        Host.Frame();
        // On a trigger stay the one-way ledge records SoftBody at once. Within two frames the
        // downward part of (2, -3, 0) is gone, leaving (2, 0, 0).
        folk.ForceRecordCollision(Vector3.up, CollisionType.Terrain);
        folk.rigidbody.velocity = new Vector3(2f, -3f, 0f);
        Host.Trigger("Stay", ledge, folk.gameObject);
        Assert.Equal(CollisionType.SoftBody, folk.LastCollisionType);
        Host.Frames(2);
        Assert.Equal(new Vector3(2f, 0f, 0f), folk.rigidbody.velocity);
    }

    [Fact]
    public void FolkLooksFlipWithTheirInputAndTintWhenHitHard()
    {
        ResetScene();
        GiraffeFolk folk = NewFolk<GiraffeFolk>("Giraffe", Vector3.zero);
        Transform look = new GameObject("Look").transform;
        // Look's x scale follows the sign of the folk's stick, and the sprite flips with it. A
        // stick of 0 leaves the last flip in place.
        look.gameObject.AddComponent<FolkFlipToMatchDirection>().folkToMatch = folk;
        tk2dSprite sprite = new GameObject("Sprite").AddComponent<tk2dSprite>();
        folk.gameObject.AddComponent<FolkSpriteMirrorFlipper>().sprites = new[] { sprite };
        FolkChangeSpriteColourOnHit tint = folk.gameObject.AddComponent<FolkChangeSpriteColourOnHit>();
        tint.sprites = new[] { sprite };
        tint.colours = new[] { Color.white, Color.red };
        folk.gameObject.SetActive(true);
        GameObject rock = new GameObject("Rock");
        // The rock moves up at 20 into the folk. The hard hit fades the sprite from white toward
        // red: part of the way after 0.1 s, fully red after 1.1 s.
        rock.AddComponent<Rigidbody>().velocity = new Vector3(0f, 20f, 0f);
        rock.AddComponent<BoxCollider>();
        Host.Frame();

        folk.Control_HorizontalAxis = -1f;
        Host.Frame();
        Assert.Equal(new Vector3(-1f, 1f, 1f), look.localScale);
        Assert.True(sprite.FlipX);
        folk.Control_HorizontalAxis = 0f;
        Host.Frame();
        Assert.True(sprite.FlipX);

        Host.Collide("Enter", folk.gameObject, rock);
        Host.RunSeconds(0.1f);
        Assert.InRange(sprite.color.g, 0.1f, 0.9f);
        Host.RunSeconds(1f);
        Assert.Equal(Color.red, sprite.color);

        Material soil = Host.NewMaterial("Soil");
        soil.SetColor("_BaseTerrainColour", Color.white);
        // Universe.TerrainMaterials is shared, so the soil material is removed again before the
        // asserts.
        Universe.TerrainMaterials.Add(soil);
        FolkChangeWorldColour world = new GameObject("World Colour").AddComponent<FolkChangeWorldColour>();
        world.mainMaterial = soil;
        world.colours = new[] { Color.blue };
        world.worldChangeSE = world.gameObject.AddComponent<AudioSource>();
        world.worldChangeSE.clip = Host.NewAudioClip("World Change", 2f);
        Host.Frame();
        // ChangeColour(0) picks blue, the only colour. After 1.1 s the material's
        // _BaseTerrainColour is blue and the 2 s change sound is still playing.
        world.ChangeColour(0);
        Host.RunSeconds(1.1f);
        Universe.TerrainMaterials.Remove(soil);
        Assert.Equal(Color.blue, soil.GetColor("_BaseTerrainColour"));
        Assert.True(world.worldChangeSE.isPlaying);
    }

    // A character as its setup comment describes: actions, each with facing directions, each with frames.
    static FrameAnimationHandler NewFrame(Transform facing, string clip)
    {
        // Each frame object has its own Animation with one clip named like the object. Adding it
        // also adds Vector3.right to its facing's directionMotion, so animations and
        // directionMotion keep the same length.
        GameObject frame = new GameObject(clip);
        frame.transform.parent = facing;
        frame.AddComponent<MeshRenderer>();
        Animation animation = frame.AddComponent<Animation>();
        Host.AddAnimationClip(animation, clip);
        FrameAnimationHandler handler = frame.AddComponent<FrameAnimationHandler>();
        handler.animationHandler = frame.AddComponent<AnimationHandler>();
        handler.animationHandler.theAnimation = animation;
        handler.clipName = clip;
        facing.GetComponent<FacingDirectionActionRepresentation>().animations.Add(handler);
        facing.GetComponent<FacingDirectionActionRepresentation>().directionMotion.Add(Vector3.right);
        return handler;
    }

    static ActionRepresentation Action(CharacterRepresentation character, string name, FrameAnimationHandler[] frames)
    {
        // One facing per direction, left then right: frames[0] gets the left frame and frames[1]
        // the right, so frames must hold at least 2.
        ActionRepresentation action = new GameObject(name).AddComponent<ActionRepresentation>();
        action.transform.parent = character.transform;
        character.actionRepresentations.Add(action);
        int i = 0;
        foreach (Vector3 way in new[] { Vector3.left, Vector3.right })
        {
            FacingDirectionActionRepresentation facing = new GameObject(name + " " + way.x).AddComponent<FacingDirectionActionRepresentation>();
            facing.transform.parent = action.transform;
            action.facingDirectionRepresentations.Add(facing);
            action.directionFacing.Add(way);
            // The facing's name uses way.x (-1 or 1), while the clip name uses Left or Right, such
            // as Walk Left.
            frames[i++] = NewFrame(facing.transform, name + (way.x < 0 ? " Left" : " Right"));
        }
        return action;
    }

    [Fact]
    public void CharacterShowsOnlyTheFrameOfItsActionAndFacing()
    {
        ResetScene();
        GameObject root = new GameObject("Character");
        // The root stays inactive while its actions are built, so the character first starts with
        // initialAction and every representation in place.
        root.SetActive(false);
        CharacterRepresentation character = root.AddComponent<CharacterRepresentation>();
        FrameAnimationHandler[] idle = new FrameAnimationHandler[2], walk = new FrameAnimationHandler[2];
        character.initialAction = Action(character, "Idle", idle);
        Action(character, "Walk", walk);
        root.SetActive(true);
        Host.Frame();

        // After Walk and facing left, only walk[0] renders and plays Walk Left. Facing right swaps
        // to walk[1].
        character.ChangeAction("Walk");
        character.SetDirection(Vector3.left, Vector3.left);

        Assert.True(walk[0].Shown);
        Assert.True(walk[0].GetComponent<Renderer>().enabled);
        Assert.True(walk[0].GetComponent<Animation>().IsPlaying("Walk Left"));
        Assert.False(walk[1].GetComponent<Renderer>().enabled);
        character.SetDirection(Vector3.right, Vector3.right);
        Assert.False(walk[0].GetComponent<Renderer>().enabled);
        Assert.True(walk[1].GetComponent<Animation>().IsPlaying("Walk Right"));
        // An unknown action throws, and Assert.Throws requires exactly System.Exception, not a
        // subclass.
        Assert.Throws<System.Exception>(() => character.ChangeAction("Dance"));
    }

    [Fact]
    public void FlyingMotorTurnsTheBodyByKeysAndTowardTheTerrainAhead()
    {
        ResetScene();
        Terrain hills = new GameObject("Hills").AddComponent<Terrain>();
        // The ground is 0 up to z = 50 and 40 beyond it, so a flyer at height 20 must pitch up
        // toward the rise.
        Host.SetTerrainHeight(hills, (x, z) => z > 50f ? 40f : 0f);
        GameObject flyer = new GameObject("Flyer");
        flyer.SetActive(false);
        flyer.transform.position = new Vector3(0f, 20f, 0f);
        flyer.AddComponent<FlyingDirectionKeys>();
        flyer.AddComponent<FlyingDirectionAutoPitchToTerrain>();
        flyer.SetActive(true);

        // Holding RightArrow for a second turns the heading toward +x, and the pitch toward the
        // higher ground gives it an upward part.
        Host.KeyDown(KeyCode.RightArrow);
        Host.RunSeconds(1f);
        Host.KeyUp(KeyCode.RightArrow);
        Host.Frame();

        Vector3 heading = flyer.transform.forward;
        Assert.True(heading.x > 0.1f);
        Assert.True(heading.y > 0.01f);

        // Mouse X does not turn the flyer: its rotation changes by under 0.01 degrees in five
        // frames.
        Host.SetAxis("Mouse X", 1f);
        Quaternion before = flyer.transform.rotation;
        Host.Frames(5);
        Assert.True(Quaternion.Angle(before, flyer.transform.rotation) < 0.01f);
    }
}
