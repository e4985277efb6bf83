/*
 * Builds each story scene in code and drives it through Host, which runs frames and seconds, feeds
 * keys and collects the log and errors. NewLump, NewEntity and NewBeat make their objects
 * inactive, set their fields and then activate them. Condition and Then hang conditions and
 * follow-on performances off a beat as child objects. A beat an Entity owns runs without being
 * added to the heap by hand, while unowned beats reach the heap through AddBeatToHeap, a
 * performance or the Lump's opening beat. Every test calls Host.Reset first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The story engine: a Lump runs the beats its Entities own; a beat casts its actors from Entity tags, waits on
// its conditions and hands its performances on. Records and the Simple Mover are what the performances change.
public class StoryTests
{
    [Fact]
    public void OwnedBeatWaitsForItsConditionsThenPerformsInOrder()
    {
        Host.Reset();
        NewLump();
        Entity hero = NewEntity("Hero", Vector3.zero);
        // Both friends carry the Friend tag, and only the one later moved within 3 units meets the
        // distance condition; the checks below show that it, not the far one, is cast.
        Entity farFriend = NewEntity("Far Friend", new Vector3(10, 0, 0), "Friend");
        Entity friend = NewEntity("Friend", new Vector3(8, 0, 0), "Friend");
        // The owner is cast as "me" without being listed in Roles, as the Actors check below
        // relies on.
        Beat meet = NewBeat(hero, "Meet", "friend", "Friend");
        DistanceBetween near = Condition<DistanceBetween>(meet);
        near.roleOfFirst = "me";
        near.roleOfSecond = "friend";
        // With LessThan and 3, the friend fails at 8 units and passes at 2.
        near.distanceToCompare = 3f;
        near.evalType = IntEvalType.LessThan;
        // Chain: log at once, wait 0.5 s, then add 1 to the record; each step sits in the Next
        // list of the one before.
        LogMessage hello = Then<LogMessage>(meet);
        hello.message = "hello";
        hello.logType = LogType.Log;
        Delay wait = Then<Delay>(hello);
        wait.TimeDelay = 0.5f;
        ChangeIntRecordBy count = Then<ChangeIntRecordBy>(wait);
        count.Record = "story/meetings";
        count.NewValue = 1;
        // Read before anything runs, so the later checks are relative and hold whatever value the
        // record already had.
        int meetings = RecordsLibrary.GlobalValueOfInt("story/meetings");

        Host.Frames(5);
        Assert.True(Lump.IsBeatInHeap(meet));
        Assert.False(Lump.IsBeatEngaged(meet));

        friend.transform.position = new Vector3(2, 0, 0);
        Host.Frames(2);
        Assert.True(Lump.IsBeatEngaged(meet));
        Assert.Same(friend, hello.Actors["friend"]);
        Assert.Same(hero, hello.Actors["me"]);
        Assert.Same(meet, friend.BeatEngagedIn);
        Assert.Null(farFriend.BeatEngagedIn);
        Assert.Contains("hello", Host.Log);
        // The log has fired but the record is unchanged, because the Delay still holds the last
        // step back.
        Assert.Equal(meetings, RecordsLibrary.GlobalValueOfInt("story/meetings"));

        // 0.6 s passes the 0.5 s delay, so the last performance runs and the beat completes.
        Host.RunSeconds(0.6f);
        Assert.Equal(meetings + 1, RecordsLibrary.GlobalValueOfInt("story/meetings"));
        Assert.True(meet.Completed);
        Assert.False(Lump.IsBeatEngaged(meet));
        Assert.Equal(0, Lump.NumberOfPerformancesUnderway);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PerformancesSteerFolkWaitForSpawnsAndChangeRecords()
    {
        Host.Reset();
        NewLump();
        GameObject body = new GameObject("Floater");
        body.AddComponent<Rigidbody>();
        // The hero steers this body through controlRoot, so the turning performance writes to
        // FloatingFolk's control axis.
        FloatingFolk folk = body.AddComponent<FloatingFolk>();
        Entity hero = NewEntity("Hero", Vector3.zero);
        hero.controlRoot = body;
        // Home sits at x = -6, left of the hero at 0, hence the -1 axis expected after the key.
        NewEntity("Home", new Vector3(-6, 0, 0), "Home");
        MonsterPatternSpawner spawner = new GameObject("Spawner").AddComponent<MonsterPatternSpawner>();
        spawner.monsterPrefab = Host.NewPrefab("Monster");
        spawner.patternPoints = new[] { new GameObject("Left").transform, new GameObject("Right").transform };
        spawner.interval = 0.25f;
        // Disabled until a performance starts it, so spawner.enabled shows whether spawning is
        // underway.
        spawner.enabled = false;
        Beat attack = NewBeat(hero, "Attack", "home", "Home");
        KeyPressed key = Condition<KeyPressed>(attack);
        key.keyCode = KeyCode.Space;
        HorizontalInputTowardEntity turn = Then<HorizontalInputTowardEntity>(attack);
        turn.targetEntityRole = "home";
        BeginMonsterSpawning spawn = Then<BeginMonsterSpawning>(turn);
        spawn.monsterSpawner = spawner;
        ChangeIntRecordTo wave = Then<ChangeIntRecordTo>(spawn);
        wave.Record = "story/wave";
        wave.NewValue = 2;
        // Starting at 1 lets the check after the key press show that the wave change has not run
        // yet.
        RecordsLibrary.GlobalSet("story/wave", 1);

        Host.Frames(3);
        Assert.False(Lump.IsBeatEngaged(attack));
        Host.KeyDown(KeyCode.Space);
        Host.Frames(2);
        Assert.Equal(-1f, folk.Control_HorizontalAxis);
        Assert.True(spawner.enabled);
        // Spawning has begun but the wave is still 1: the chain does not reach the record change
        // until spawning ends.
        Assert.Equal(1, RecordsLibrary.GlobalValueOfInt("story/wave"));

        Host.RunSeconds(0.5f);
        Assert.False(spawner.enabled);
        // Counts spawned monsters by the (Clone) suffix that Instantiate adds to a copy's name.
        Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "Monster(Clone)").Length);
        Assert.Equal(2, RecordsLibrary.GlobalValueOfInt("story/wave"));
        Assert.True(attack.Completed);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SimpleMoverArrivesBeforeTheNextBeatPlays()
    {
        Host.Reset();
        NewLump();
        Entity walker = NewEntity("Walker", Vector3.zero);
        SimpleMover mover = walker.gameObject.AddComponent<SimpleMover>();
        // No role and no conditions, so the walk beat engages on its owner at once.
        Beat walk = NewBeat(walker, "Walk", null, null);
        SimpleMoverStartMoveToLocation go = Then<SimpleMoverStartMoveToLocation>(walk);
        // The target lies 5 units from the start (a 3-4-5 triangle).
        go.newTargetLocation = new Vector3(3, 0, 4);
        // Sets the mover's WantsToFinishCurrentMotion, which the second beat waits to see cleared.
        go.moverWantsToFinish = true;
        Beat arrive = NewBeat(walker, "Arrive", null, null);
        Condition<SimpleMoverNearTarget>(arrive);
        // Not inverts this condition, so arrive plays only once the mover is near the target and
        // no longer wants to finish its motion.
        Condition<SimpleMoverWantsToFinishCurrentMotion>(arrive).Not = true;
        LogMessage arrived = Then<LogMessage>(arrive);
        arrived.message = "arrived";
        arrived.logType = LogType.Log;

        Host.Frames(3);
        Assert.True(walk.Completed);
        Assert.True(mover.WantsToFinishCurrentMotion);
        // Walk is done after its one performance, but arrive waits on the heap while the mover is
        // still travelling.
        Assert.True(Lump.IsBeatInHeap(arrive));

        Host.RunSeconds(3f);
        Assert.True(Vector3.Distance(new Vector3(3, 0, 4), walker.transform.position) < 0.01f);
        // The flag is cleared on arrival, which is what lets arrive's inverted condition pass.
        Assert.False(mover.WantsToFinishCurrentMotion);
        Assert.True(arrive.Completed);
        Assert.Contains("arrived", Host.Log);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RecordSetInTheSceneIsChangedByPerformancesAndMissingOnesStartAtZero()
    {
        Host.Reset();
        NewLump();
        GameObject setterObject = new GameObject("Quest Setter");
        // Inactive while its fields are set, so the setter writes 4 into quest/stage when it is
        // switched on.
        setterObject.SetActive(false);
        RecordSetter setter = setterObject.AddComponent<RecordSetter>();
        setter.RecordName = "quest/stage";
        setter.ValueToSet = 4;
        setterObject.SetActive(true);
        Entity hero = NewEntity("Hero", Vector3.zero);
        Beat advance = NewBeat(hero, "Advance", null, null);
        ChangeIntRecordBy next = Then<ChangeIntRecordBy>(advance);
        next.Record = "quest/stage";
        // Adding -1 to the setter's 4 gives the 3 checked below.
        next.NewValue = -1;
        ChangeBoolRecordToggle toggle = Then<ChangeBoolRecordToggle>(next);
        // A bool record never set reads as false, so toggling it gives true.
        toggle.Record = "quest/never-set/flag";
        ChangeIntRecordBy missing = Then<ChangeIntRecordBy>(toggle);
        missing.Record = "quest/never-set/count";
        // A missing int record starts at zero, so adding 5 gives 5.
        missing.NewValue = 5;

        Host.Frames(3);

        Assert.Equal(3, RecordsLibrary.GlobalValueOfInt("quest/stage"));
        Assert.True(RecordsLibrary.GlobalValueOfBool("quest/never-set/flag"));
        Assert.Equal(5, RecordsLibrary.GlobalValueOfInt("quest/never-set/count"));
    }

    [Fact]
    public void ConditionsCombineWithAndOrAndNot()
    {
        Host.Reset();
        Dictionary<string, Entity> actors = new Dictionary<string, Entity>();
        // A bare Condition evaluates false; yes is the same with Not set, so it evaluates true.
        Condition no = new GameObject("No").AddComponent<Condition>();
        Condition yes = new GameObject("Yes").AddComponent<Condition>();
        yes.Not = true;

        Assert.False(Combine<And>(no, yes).Evaluate(actors));
        Assert.True(Combine<And>(yes, yes).Evaluate(actors));
        Assert.True(Combine<Or>(no, yes).Evaluate(actors));
        Assert.False(Combine<Or>(no, no).Evaluate(actors));
        // With no children And and Or both give true, while AndDefaultFalse gives false until it
        // has a true child.
        Assert.True(Combine<And>().Evaluate(actors));
        Assert.True(Combine<Or>().Evaluate(actors));
        Assert.False(Combine<AndDefaultFalse>().Evaluate(actors));
        Assert.True(Combine<AndDefaultFalse>(yes).Evaluate(actors));
        // Not applies to the combined result: And(yes, no) is false, inverted to true.
        And notBoth = Combine<And>(yes, no);
        notBoth.Not = true;
        Assert.True(notBoth.Evaluate(actors));
    }

    [Theory]
    [InlineData(IntEvalType.Equal, 2, true)]
    [InlineData(IntEvalType.Equal, 1, false)]
    [InlineData(IntEvalType.GreaterThan, 1, true)]
    [InlineData(IntEvalType.GreaterThan, 2, false)]
    [InlineData(IntEvalType.LessThan, 3, true)]
    [InlineData(IntEvalType.LessThan, 2, false)]
    [InlineData(IntEvalType.GreaterThanOrEqual, 2, true)]
    [InlineData(IntEvalType.GreaterThanOrEqual, 3, false)]
    [InlineData(IntEvalType.LessThanOrEqual, 2, true)]
    [InlineData(IntEvalType.LessThanOrEqual, 1, false)]
    public void BeatsInHeapComparesTheHeapCount(IntEvalType evalType, int value, bool expected)
    {
        Host.Reset();
        NewLump();
        Host.Frame();
        // Beats whose role no Entity can take stay on the heap.
        Lump.AddBeatToHeap(NewBeat(null, "Waits", "ghost", "Ghost"));
        Lump.AddBeatToHeap(NewBeat(null, "Waits Too", "ghost", "Ghost"));
        BeatsInHeap count = new GameObject("Count").AddComponent<BeatsInHeap>();
        count.EvaluationType = evalType;
        count.Value = value;

        Host.Frame();

        // Compares the heap count, 2, against Value: LessThan with 3 is 2 < 3, true; GreaterThan
        // with 2 is 2 > 2, false.
        Assert.Equal(expected, count.Evaluate(new Dictionary<string, Entity>()));
    }

    [Fact]
    public void TagAddedBeforeStartIndexesTheEntityOnce()
    {
        Host.Reset();
        Entity spawned = NewEntity("Spawned", Vector3.zero);
        // The tag is added before the Entity's first frame; Single checks the index holds the
        // Entity once, not once per route.
        spawned.AddTag("Spawned");
        Host.Frame();
        Assert.Single(Entity.GetEntitiesByTag("Spawned"));

        // Destroy takes effect at the end of the frame, hence the frame before the index is
        // checked empty.
        Object.Destroy(spawned.gameObject);
        Host.Frame();
        Assert.Empty(Entity.GetEntitiesByTag("Spawned"));
    }

    [Fact]
    public void AnEngagedActorIsNotCastAgainUntilItsBeatEnds()
    {
        Host.Reset();
        NewLump();
        Entity hero = NewEntity("Hero", Vector3.zero, "Hero");
        Beat first = NewBeat(hero, "First", null, null);
        // Unowned and needing an Entity tagged Hero; the only one is the hero that owns first.
        Beat second = NewBeat(null, "Second", "hero", "Hero");
        AddBeatToHeap heapSecond = Then<AddBeatToHeap>(first);
        heapSecond.beatToAdd = second;
        // First stays engaged for 0.5 s after putting second on the heap, so second cannot cast
        // the hero meanwhile.
        Then<Delay>(heapSecond).TimeDelay = 0.5f;

        Host.Frames(3);
        Assert.True(Lump.IsBeatEngaged(first));
        Assert.True(Lump.IsBeatInHeap(second));

        Host.RunSeconds(0.6f);
        Assert.True(first.Completed);
        Assert.True(second.Completed);
        // Second has no performances, so it completes once it casts the hero; BeatEngagedIn still
        // names it afterwards.
        Assert.Same(second, hero.BeatEngagedIn);
    }

    [Fact]
    public void ClearingThePerformancesMidUpdateDropsTheRestAndEndsTheBeat()
    {
        Host.Reset();
        // The opening beat needs a Ghost-tagged Entity that never exists, so it stays on the heap
        // until ClearBeatHeap empties it.
        NewLump(NewBeat(null, "Waits", "ghost", "Ghost"));
        Entity hero = NewEntity("Hero", Vector3.zero);
        Beat stop = NewBeat(hero, "Stop", null, null);
        // stop's Next list: a 10 s Delay, ClearBeatHeap, ClearPerformances with afterClear after
        // it, then notReached.
        Then<Delay>(stop).TimeDelay = 10f;
        Then<ClearBeatHeap>(stop);
        LogMessage afterClear = Then<LogMessage>(Then<ClearPerformances>(stop));
        afterClear.message = "after the clear";
        LogMessage notReached = Then<LogMessage>(stop);
        notReached.message = "not reached";

        Host.Frames(2);
        Assert.True(Lump.IsBeatEngaged(stop));
        // Both counts are zero after two frames although the 10 s Delay had started:
        // ClearPerformances dropped it and the rest.
        Assert.Equal(0, Lump.NumberOfBeatsInHeap);
        Assert.Equal(0, Lump.NumberOfPerformancesUnderway);
        Assert.Empty(Host.Errors); // the two messages left would log as errors

        // With nothing underway the beat ends on the following frame.
        Host.Frame();
        Assert.True(stop.Completed);
        Assert.False(Lump.IsBeatEngaged(stop));
    }

    // The scene's pieces, made inactive, set, then activated as a loaded scene would.
    static void NewLump(BeatRoot openingBeat = null)
    {
        GameObject go = new GameObject("Lump");
        go.SetActive(false);
        go.AddComponent<Lump>().openingBeat = openingBeat;
        go.SetActive(true);
    }

    static Entity NewEntity(string name, Vector3 position, params string[] tags)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        Entity entity = go.AddComponent<Entity>();
        entity.uniqueLabel = "";
        // Tags are added while inactive, so whatever the Entity does on enabling already sees
        // them.
        entity.tags.AddRange(tags);
        go.SetActive(true);
        return entity;
    }

    // A beat on a child of its owner (if any), with one role cast from a tag (if given).
    static Beat NewBeat(Entity owner, string name, string role, string tag)
    {
        Beat beat = new GameObject(name).AddComponent<Beat>();
        if (owner != null)
        {
            beat.transform.parent = owner.transform;
            beat.owningEntity = owner;
            // Registering in the owner's list makes it an owned beat, like the one the first test
            // sees run without AddBeatToHeap.
            owner._ownedBeats.Add(beat);
        }
        if (role != null)
        {
            beat.Roles.Add(role);
            // Roles and RoleTags are parallel lists: the role at an index is cast from the tag at
            // that index.
            beat.RoleTags.Add(tag);
        }
        return beat;
    }

    static T Condition<T>(Beat beat) where T : Condition
    {
        T condition = Child<T>(beat);
        beat.Conditions.Add(condition);
        return condition;
    }

    static T Combine<T>(params Condition[] children) where T : And
    {
        // The T : And constraint admits And and also the Or and AndDefaultFalse used above.
        T combined = new GameObject(typeof(T).Name).AddComponent<T>();
        combined.Children.AddRange(children);
        return combined;
    }

    // A performance that follows another: a child in its Next list.
    static T Then<T>(Performance before) where T : Performance
    {
        T performance = Child<T>(before);
        before.Next.Add(performance);
        return performance;
    }

    static T Child<T>(Component parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }
}
