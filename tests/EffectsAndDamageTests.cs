/*
 * Tests the pooled rock, the particle effects, the render fader, impact damage and the ribbon in a
 * scene driven through Host. Prefabs registered with TestScene.Centre go into named recycling
 * centres; RIRespawner and RecyclingCentre.CreateNew take items out of them, and effects are
 * expected to send the items back when done. Damage flows from a collision's speed through
 * DamageOnImpact into SimpleDamage, whose health percentage drives the cracks, smoke and thrust.
 * Objects are built inactive and switched on once their fields are set.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class EffectsAndDamageTests
{
    /// <summary>
    /// Puts a new child under the parent and returns the component added to it.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    // A rock as its prefab holds it: physics, health, impact damage, cracks shown and smoke played at half health,
    // sparks where it hits, and a thrust that weakens with damage.
    static GameObject RockPrefab()
    {
        GameObject prefab = Host.NewPrefab("Rock");
        // No gravity, so after spawning the rock moves only by its start velocity and its thrust.
        prefab.AddComponent<PhysxRecycleableObject>().RigidBody.useGravity = false;
        prefab.AddComponent<SphereCollider>();
        SimpleDamage health = prefab.AddComponent<SimpleDamage>();
        health.enableDebug = false;
        prefab.AddComponent<DamageOnImpact>();
        Transform cracks = Child<Transform>(prefab, "Cracks");
        prefab.AddComponent<ToggleItemsByDamage>().gameObjects.Add(cracks.gameObject);
        ParticleSystem smoke = Child<ParticleSystem>(prefab, "Smoke");
        Host.SetParticleTiming(smoke, 5f, true, 5f, false);
        // The smoke sits 9 units ahead; the test expects it at the rock's centre once it plays.
        smoke.transform.localPosition = new Vector3(0f, 0f, 9f);
        ParticleEffectOnDamageThreshold smoking = prefab.AddComponent<ParticleEffectOnDamageThreshold>();
        smoking.theParticleSystem = smoke;
        smoking.simpleDamage = health;
        ParticleSystem sparks = Child<ParticleSystem>(prefab, "Sparks");
        Host.SetParticleTiming(sparks, 5f, true, 5f, false);
        prefab.AddComponent<ParticleOnCollision>().theParticleSystem = sparks;
        prefab.AddComponent<ConstantlyAppliedForce>().force = new Vector3(0f, 0f, 10f);
        // Thrust is expected to scale from 20% of its force at no health to all of it at full
        // health.
        prefab.AddComponent<AdjustFixedForceByDamage>().forcePercentMin = 0.2f;
        return prefab;
    }

    [Fact]
    public void RespawnedRockTakesDamageFromImpactsAndComesBackWhole()
    {
        Host.Reset();
        // The prefab is pooled under RC_Rock, the name the respawner asks for.
        TestScene.Centre("RC_Rock", RockPrefab());
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0f, -5f, 0f);
        wall.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
        GameObject spawner = new GameObject("Spawner");
        spawner.SetActive(false);
        Transform muzzle = new GameObject("Muzzle").transform;
        muzzle.parent = spawner.transform;
        muzzle.position = new Vector3(2f, 0f, 0f);
        // Rotating the muzzle 90° about z turns the local start velocity (4, 0) into (0, 4, 0) in
        // world space.
        muzzle.rotation = Quaternion.Euler(0f, 0f, 90f);
        RIRespawner respawner = spawner.AddComponent<RIRespawner>();
        respawner.StartingTransform.Add(muzzle);
        respawner.Delay = 0.5f;
        respawner.InitialVelocity = new Vector2(4f, 0f);
        respawner.Repeat = true;
        respawner.spawn = true;
        respawner.recyclingCentreName = "RC_Rock";
        spawner.SetActive(true);

        PhysxRecycleableObject rock = null;
        // Waits up to 60 frames for the first rock to appear.
        for (int i = 0; i < 60 && rock == null; i++)
        {
            Host.Frame();
            rock = Object.FindObjectOfType<PhysxRecycleableObject>();
        }
        Assert.NotNull(rock);
        Assert.Equal(muzzle.position, rock.transform.position);
        Assert.Equal(0f, (rock.RigidBody.velocity - new Vector3(0f, 4f, 0f)).magnitude, 4);

        SimpleDamage health = rock.GetComponent<SimpleDamage>();
        GameObject cracks = rock.transform.Find("Cracks").gameObject;
        ParticleSystem smoke = rock.transform.Find("Smoke").GetComponent<ParticleSystem>();
        ConstantlyAppliedForce thrust = rock.GetComponent<ConstantlyAppliedForce>();
        Host.Frame();
        Assert.False(cracks.activeSelf);

        // 32.5 lies a quarter of the way from DamageOnImpact's 10 to 100: a quarter of the way from 0.1 to 1 damage.
        rock.RigidBody.velocity = new Vector3(0f, -32.5f, 0f);
        Host.Collide("Enter", rock.gameObject, wall);
        // 0.1 + 0.25 × 0.9 = 0.325 damage, leaving 0.675 health.
        Assert.Equal(1f - 0.325f, health.HealthPercentage, 4);
        Transform sparks = rock.transform.Find("Sparks");
        // The collision moves the sparks to this point and starts them playing.
        Assert.Equal(new Vector3(2f, -4.5f, -3f), sparks.position);
        Assert.True(sparks.GetComponent<ParticleSystem>().isPlaying);
        Host.Frame();
        // At 0.675 health, still above half, the cracks and the smoke stay off.
        Assert.False(cracks.activeSelf);
        Assert.False(smoke.isPlaying);

        Host.Collide("Enter", rock.gameObject, wall);
        Host.Frame();
        // A second equal hit takes another 0.325: 0.675 - 0.325 = 0.35, below half, so the cracks
        // show and the smoke plays at the rock.
        Assert.Equal(0.35f, health.HealthPercentage, 4);
        Assert.True(cracks.activeSelf);
        Assert.True(smoke.isPlaying);
        Assert.Equal(rock.transform.position, smoke.transform.position);
        // Thrust: 10 × lerp(0.2, 1, 0.35) = 10 × 0.48 = 4.8.
        Assert.Equal(10f * Mathf.Lerp(0.2f, 1f, 0.35f), thrust.force.z, 4);

        // Half a second after it came, the respawner sends the rock back to its pool and takes it out again whole.
        for (int i = 0; i < 60 && health.HealthPercentage < 1f; i++) Host.Frame();
        Assert.Equal(1f, health.HealthPercentage);
        // Still one rock: the pool hands back the same object rather than making a new one.
        Assert.Single(Object.FindObjectsOfType<PhysxRecycleableObject>());
        // Taken out of its centre again, the rock has no parent.
        Assert.Null(rock.transform.parent);
        Assert.Equal(muzzle.position, rock.transform.position);
        Assert.Equal(0f, (rock.RigidBody.velocity - new Vector3(0f, 4f, 0f)).magnitude, 4);
        Assert.False(cracks.activeSelf);
        Host.Frame();
        // The thrust returns to its full 10 a frame after the rock comes back whole.
        Assert.Equal(10f, thrust.force.z, 4);
    }

    // A pooled effect: the item's child holds the particle system.
    static ParticleSystem EffectPrefab(string name, float duration, bool loop, bool playOnAwake)
    {
        GameObject prefab = Host.NewPrefab(name);
        // The particle system lives on a child named Effect, not on the pooled item itself.
        ParticleSystem system = Child<ParticleSystem>(prefab, "Effect");
        // The 0.5 is the particles' half second that follows the duration.
        Host.SetParticleTiming(system, duration, loop, 0.5f, playOnAwake);
        TestScene.Centre("RC_" + name, prefab);
        return system;
    }

    [Fact]
    public void ParticleEffectsSendTheirItemsBackWhenDone()
    {
        Host.Reset();
        ParticleSystem puffSystem = EffectPrefab("Puff", 1f, false, false);
        puffSystem.gameObject.AddComponent<ParticleEffectOnSpawn>().myParticleSystem = puffSystem;
        ParticleSystem glowSystem = EffectPrefab("Glow", 1f, true, true);
        ParticleEffectAutoShutDown glowEnd = glowSystem.gameObject.AddComponent<ParticleEffectAutoShutDown>();
        glowEnd.myParticleSystem = glowSystem;
        glowEnd.forceShutDownTime = 0.5f;
        // Both items are taken from their centres at the origin at the same moment.
        RecycleableItem puff = RecyclingCentre.CreateNew("RC_Puff", Vector3.zero);
        RecycleableItem glow = RecyclingCentre.CreateNew("RC_Glow", Vector3.zero);

        // The glow loops: it is stopped and sent back after its half second.
        Host.RunSeconds(0.4f);
        Assert.True(glow.gameObject.activeSelf);
        // 0.4 s and then 0.6 s in all: past the 0.5 s forced shutdown, so the glow is off and
        // stopped.
        Host.RunSeconds(0.2f);
        Assert.False(glow.gameObject.activeSelf);
        Assert.False(glow.transform.Find("Effect").GetComponent<ParticleSystem>().isPlaying);
        // The puff plays its second and its particles' half second, then goes back to its centre.
        Host.RunSeconds(0.8f);
        Assert.True(puff.gameObject.activeSelf);
        // 0.6 + 0.8 = 1.4 s is before the 1 s + 0.5 s = 1.5 s end; 1.6 s is past it.
        Host.RunSeconds(0.2f);
        Assert.False(puff.gameObject.activeSelf);
        // A returned item is parented back under its centre.
        Assert.Equal("RC_Puff", puff.transform.parent.name);
    }

    static void AssertColour(Color expected, Color actual)
    {
        // A squared distance below 0.0004 means the colours lie within 0.02 of each other.
        Vector4 off = (Vector4)expected - (Vector4)actual;
        Assert.True(Vector4.Dot(off, off) < 0.0004f, expected + " expected, " + actual + " seen");
    }

    // A scene-placed fader from red to blue after the given delay.
    static RenderFader Fader(string name, float delay)
    {
        GameObject go = new GameObject(name);
        // Inactive until the delay and colours are set, so the fader starts with them.
        go.SetActive(false);
        go.AddComponent<MeshRenderer>().sharedMaterial = Host.NewMaterial(name);
        RenderFader fader = go.AddComponent<RenderFader>();
        fader.initialDelay = delay;
        fader.initialColour = Color.red;
        fader.targetColour = Color.blue;
        go.SetActive(true);
        return fader;
    }

    [Fact]
    public void RenderFaderFadesTheTintAfterItsDelayAndOnFromThereWhenAskedAgain()
    {
        Host.Reset();
        RenderFader fader = Fader("Halo", 0.5f);
        GameObject halo = fader.gameObject;
        GameObject glow = Fader("Glow", 0f).gameObject;

        // The fade takes one second: the undelayed glow is halfway from red to blue at 0.5 s,
        // while the halo is still red at the end of its delay.
        Host.RunSeconds(0.5f);
        AssertColour(Color.red, halo.renderer.material.GetColor("_TintColor"));
        AssertColour(new Color(0.5f, 0f, 0.5f), glow.renderer.material.GetColor("_TintColor"));
        Host.RunSeconds(0.5f);
        // The halo is halfway at 1 s, 0.5 s into its fade, and fully blue once past 1.5 s.
        AssertColour(new Color(0.5f, 0f, 0.5f), halo.renderer.material.GetColor("_TintColor"));
        Host.RunSeconds(0.6f);
        Assert.Equal(Color.blue, halo.renderer.material.GetColor("_TintColor"));

        // The new one-second transition starts from the current blue, so halfway gives (0, 0.5,
        // 0.5).
        fader.BeginNewTransition(1f, Color.green);
        Host.RunSeconds(0.5f);
        AssertColour(new Color(0f, 0.5f, 0.5f), halo.renderer.material.GetColor("_TintColor"));
    }

    // A crate standing in the scene, with health and impact damage, and the floor it hits.
    static DamageOnImpact Crate(out SimpleDamage health, out GameObject floor)
    {
        floor = new GameObject("Floor");
        floor.AddComponent<BoxCollider>();
        GameObject crate = new GameObject("Crate");
        crate.SetActive(false);
        crate.AddComponent<BoxCollider>();
        // Gravity off, so the crate keeps whatever velocity each test sets.
        crate.AddComponent<Rigidbody>().useGravity = false;
        health = crate.AddComponent<SimpleDamage>();
        health.enableDebug = false;
        DamageOnImpact impacts = crate.AddComponent<DamageOnImpact>();
        crate.SetActive(true);
        // One frame starts the crate's components before it is returned.
        Host.Frame();
        return impacts;
    }

    [Fact]
    public void ImpactsUpToTheMinimumDoNoDamageAndRestingContactsCountOnlyWhenAsked()
    {
        Host.Reset();
        SimpleDamage health;
        GameObject floor;
        DamageOnImpact impacts = Crate(out health, out floor);
        Rigidbody body = impacts.rigidbody;

        // 9 is below and 10 equal to the minimum speed, and neither may do damage.
        foreach (float speed in new[] { 9f, 10f })
        {
            body.velocity = new Vector3(0f, -speed, 0f);
            Host.Collide("Enter", impacts.gameObject, floor);
        }
        // A resting contact is ignored while useCollisionStayAsWell is off.
        body.velocity = new Vector3(0f, -55f, 0f);
        Host.Collide("Stay", impacts.gameObject, floor);
        Assert.Equal(1f, health.HealthPercentage);

        impacts.useCollisionStayAsWell = true;
        Host.Collide("Stay", impacts.gameObject, floor);
        // 55 is halfway from 10 to 100: 0.1 + 0.5 × 0.9 = 0.55 damage, leaving 0.45.
        Assert.Equal(0.45f, health.HealthPercentage, 4);
    }

    [Fact]
    public void HealthStaysBetweenNoneAndFull()
    {
        Host.Reset();
        SimpleDamage health;
        GameObject floor;
        DamageOnImpact impacts = Crate(out health, out floor);
        impacts.damageMax = 0.6f;

        // Speeds past forceMax count as forceMax: damageMax at most, and health never falls below none.
        impacts.rigidbody.velocity = new Vector3(0f, -500f, 0f);
        Host.Collide("Enter", impacts.gameObject, floor);
        // With damageMax 0.6 the clamped hit takes 0.6, leaving 0.4; the next hit would reach -0.2
        // and stops at 0 instead.
        Assert.Equal(0.4f, health.HealthPercentage, 4);
        Host.Collide("Enter", impacts.gameObject, floor);
        Assert.Equal(0f, health.HealthPercentage);

        // Negative damage heals, capped at full health.
        health.DoDamage(-2f);
        Assert.Equal(1f, health.HealthPercentage);
    }

    static FloatingFolk Body(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        // Returned inactive so the caller can add components before the folk starts.
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<SphereCollider>();
        go.AddComponent<Rigidbody>().useGravity = false;
        return go.AddComponent<FloatingFolk>();
    }

    [Fact]
    public void RibbonPassesToTheFolkThatTouchesItsHolder()
    {
        Host.Reset();
        Folk.MasterFolkList.Clear();
        // The global the tag game uses to name the folk that is "it".
        FsmVariables.GlobalVariables.Add(new FsmGameObject { Name = "tagGameItFolk" });
        // The tagger's state machine: touched by a folk, it names the nearest folk up for tag as "it".
        FloatingFolk tagger = Body("Tagger", Vector3.zero);
        FolkControllerPlayMaker controller = tagger.gameObject.AddComponent<FolkControllerPlayMaker>();
        controller.manualFolkAssignment = tagger;
        PlayMakerFSM fsm = tagger.gameObject.AddComponent<PlayMakerFSM>();
        fsm.FsmVariables.Add(new FsmGameObject { Name = "myFolk" });
        fsm.FsmVariables.Add(new FsmGameObject { Name = "lastFolkCollidedWith" });
        // FindNearestFolk writes the nearest folk into that global; the runner, 1 away, is nearer
        // than the folk 9 away.
        FindNearestFolk passOn = new FindNearestFolk();
        passOn.foundFolk.Name = "tagGameItFolk";
        fsm.Fsm.AddState("Playing");
        fsm.Fsm.AddState("Tagged", passOn);
        fsm.Fsm.AddTransition("Playing", "Collided with Folk", "Tagged");
        // FINISHED returns the machine to Playing, ready for the next touch.
        fsm.Fsm.AddTransition("Tagged", "FINISHED", "Playing");
        FloatingFolk runner = Body("Runner", new Vector3(1f, 0f, 0f));
        FloatingFolk farAway = Body("Far Away", new Vector3(9f, 0f, 0f));
        GameObject ribbon = new GameObject("Red Ribbon");
        ribbon.SetActive(false);
        ribbon.transform.position = new Vector3(0f, 2f, 0f);
        ribbon.AddComponent<BoxCollider>();
        ribbon.AddComponent<Rigidbody>().useGravity = false;
        ribbon.AddComponent<CustoGravObject>();
        ribbon.AddComponent<RedRibbon>();
        foreach (GameObject go in new[] { tagger.gameObject, runner.gameObject, farAway.gameObject, ribbon }) go.SetActive(true);
        Host.Frame();

        // The ribbon touching its holder is picked up: parented to it, with its custom gravity
        // still on.
        Host.Collide("Enter", ribbon, tagger.gameObject);
        Host.Frame();
        Assert.Same(tagger.transform, ribbon.transform.parent);
        Assert.True(ribbon.GetComponent<CustoGravObject>().enabled);

        // The runner touching the tagger makes the runner "it"; the ribbon moves to the runner,
        // 0.4 above its centre, kinematic and with its collider off so it rides along.
        Host.Collide("Enter", runner.gameObject, tagger.gameObject);
        Host.Frame();
        Assert.Same(runner.gameObject, FsmVariables.GlobalVariables.GetFsmGameObject("tagGameItFolk").Value);
        Assert.Same(runner.transform, ribbon.transform.parent);
        Assert.Equal(new Vector3(1f, 0.4f, 0f), ribbon.transform.position);
        Assert.True(ribbon.rigidbody.isKinematic);
        Assert.False(ribbon.collider.enabled);

        // A shake drops it; for two seconds nobody can pick it up.
        runner.Control_Shake = true;
        Host.Frame();
        // The shake clears "it", drops the ribbon and turns its collider back on.
        Assert.Null(ribbon.transform.parent);
        Assert.Null(FsmVariables.GlobalVariables.GetFsmGameObject("tagGameItFolk").Value);
        Assert.True(ribbon.collider.enabled);
        // A touch within the two seconds must be ignored.
        Host.Collide("Enter", ribbon, tagger.gameObject);
        Host.Frame();
        Assert.Null(ribbon.transform.parent);
        Host.RunSeconds(2f);
        // Once the two seconds are over, the next folk to touch the ribbon, here the far one,
        // takes it.
        Host.Collide("Enter", ribbon, farAway.gameObject);
        Host.Frame();
        Assert.Same(farAway.transform, ribbon.transform.parent);
    }
}
