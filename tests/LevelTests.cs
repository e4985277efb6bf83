/*
 * Five facts drive the chamber generator. AddChoice builds picker rules, WorldSettings lays
 * chambers on a 5 × 5 grid starting at its centre, and Placed finds pooled clones by name. The
 * main fact runs LevelBuilder frame by frame until Level is Done. It then works out from each
 * chamber's cell map which floors, walls, ferns and bare spots should exist and compares them with
 * what was placed. It also checks the gates and the robots. The other facts test a walk's limits,
 * MapBuilder's gateways, and a rule no cell can satisfy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The chamber level generator: the map walks, the gateways, the cell rules and the Level filling chambers from pools.
public class LevelTests
{
    // A choice on its own child of the picker, with one condition per (direction, wanted state) pair.
    static void AddChoice(LevelObjectPicker picker, string rc, params (RandomWalkDirection direction, bool active)[] conditions)
    {
        GameObject go = new GameObject(rc);
        go.transform.parent = picker.transform;
        LevelObjectChoice choice = go.AddComponent<LevelObjectChoice>();
        // RCToUse names the recycling centre to draw from, matching the names registered with
        // TestScene.Centre.
        choice.RCToUse = rc;
        foreach (var c in conditions)
        {
            LevelObjectCondition condition = go.AddComponent<LevelObjectCondition>();
            condition.direction = c.direction;
            // Unknown tests the cell itself and Down the cell below it, as the test's own fern
            // count treats it (y − 1).
            condition.directionActive = c.active;
            choice.conditions.Add(condition);
        }
        // The choice without conditions is added last, and the test expects it to cover every cell
        // the first choice leaves.
        picker.choices.Add(choice);
    }

    static RandomWalkSettings WorldSettings(GameObject go, int chambers)
    {
        RandomWalkSettings world = go.AddComponent<RandomWalkSettings>();
        world.mapWidth = world.mapHeight = 5;
        world.startX = world.startY = 2;
        // stepNumberLimit sets how many chambers the world walk lays out: 3 in the main fact and 5
        // in the gateway fact.
        world.stepNumberLimit = chambers;
        return world;
    }

    static List<Vector3> Placed(string name)
    {
        // Pooled instances carry Unity's "(Clone)" suffix, so a prefab named Floor is found as
        // "Floor(Clone)".
        return Object.FindObjectsOfType<RecycleableItem>().Where(i => i.name == name + "(Clone)").Select(i => i.transform.position).ToList();
    }

    [Fact]
    public void LevelBuildsChambersStepByStepAndFillsThemFromThePools()
    {
        Host.Reset();
        foreach (string rc in new[] { "RC_Floor", "RC_Wall", "RC_Fern", "RC_Bare", "RC_Robot" })
            TestScene.Centre(rc, Host.NewPrefab(rc.Substring(3)));

        GameObject levelObject = new GameObject("Level");
        Level level = levelObject.AddComponent<Level>();
        level.stepsPerUpdate = 200;
        level.floorTilePicker = new GameObject("Floor tiles").AddComponent<LevelObjectPicker>();
        AddChoice(level.floorTilePicker, "RC_Floor", (RandomWalkDirection.Unknown, true));
        AddChoice(level.floorTilePicker, "RC_Wall");
        // Ferns grow on open cells with a wall below.
        level.floraPicker = new GameObject("Flora").AddComponent<LevelObjectPicker>();
        AddChoice(level.floraPicker, "RC_Fern", (RandomWalkDirection.Unknown, true), (RandomWalkDirection.Down, false));
        AddChoice(level.floraPicker, "RC_Bare");
        level.gateObjectHorizPrefab = Host.NewPrefab("Gate across").AddComponent<GateObject>();
        level.gateObjectVertPrefab = Host.NewPrefab("Gate upright").AddComponent<GateObject>();

        GameObject builderObject = new GameObject("Level builder");
        LevelBuilder builder = builderObject.AddComponent<LevelBuilder>();
        builder.worldSettings = WorldSettings(builderObject, 3);
        builder.chamberSettings = builderObject.AddComponent<RandomWalkSettings>();   // 20 x 20 chambers, as Level sizes them
        builder.level = level;
        builder.stepTimeInterval = 0.01f;
        builder.stepsPerUpdate = 20;

        var gates = new HashSet<GateObject>();
        // Building spreads over many frames, so frames are pumped until Done or a cap of 3000.
        for (int frame = 0; frame < 3000 && level.stage != Level.LevelBuildStage.Done; frame++)
        {
            Host.Frame();
            gates.UnionWith(Object.FindObjectsOfType<GateObject>());   // active while locked
        }

        Assert.Equal(Level.LevelBuildStage.Done, level.stage);
        Assert.Equal(3, level.NumChambersTotal);
        var open = new List<Vector3>();
        var ferns = new List<Vector3>();
        for (int i = 0; i < 3; i++)
        {
            CellMapContext context = level.GetCellMapContext(i);
            RandomWalkPath path = level.GetPath(i);
            Assert.Same(context.CellMap, path.PermanentMap);
            Assert.All(path.Steps, s => Assert.True(context.CellMap.Cell[s.x, s.y]));
            for (int x = 0; x < 20; x++)
                for (int y = 0; y < 20; y++)
                    if (context.CellMap.Cell[x, y])
                    {
                        open.Add(context.GetCellInContext(x, y));
                        // A fern is expected on an open cell whose lower neighbour is closed; row
                        // 0 has no neighbour below and is expected to have none.
                        if (y > 0 && !context.CellMap.Cell[x, y - 1]) ferns.Add(context.GetCellInContext(x, y));
                    }
            if (i > 0)
            {
                // Chambers next in the chain share an edge, and the walks meet through the gate on it.
                CellMapContext before = level.GetCellMapContext(i - 1);
                RandomWalkStep exit = level.GetPath(i - 1).Steps.Last();
                // Adjacent chambers' corners are 320 apart over 20 cells, which is 16 per cell, so
                // the check below lets the walk's end and the next walk's start be less than two
                // cells apart across the gate.
                Assert.Equal(320f, Vector3.Distance(before.CornerOffset, context.CornerOffset));
                Assert.True(Vector3.Distance(before.GetCellInContext(exit.x, exit.y), context.GetCellInContext(path.Steps[0].x, path.Steps[0].y)) < 32f);
            }
        }
        Assert.Equal(open.OrderBy(p => p.x).ThenBy(p => p.y), Placed("Floor").OrderBy(p => p.x).ThenBy(p => p.y));
        // Three chambers of 20 × 20 make 1200 cells, and every cell without a floor should get a
        // wall.
        Assert.Equal(1200 - open.Count, Placed("Wall").Count);
        Assert.Equal(ferns.OrderBy(p => p.x).ThenBy(p => p.y), Placed("Fern").OrderBy(p => p.x).ThenBy(p => p.y));
        Assert.Equal(1200 - ferns.Count, Placed("Bare").Count);
        // Three chambers in a chain are joined by exactly two gates.
        Assert.Equal(2, gates.Count);
        Assert.All(gates, g => Assert.False(g.gameObject.activeSelf));   // all unlocked once the level is done

        // Robots guard the end of the last chamber's walk.
        RobotSpawnModel robots = levelObject.AddComponent<RobotSpawnModel>();
        RandomWalkPath lastPath = level.GetPath(2);
        // SpawnRobot is called until it returns false, and the test expects three robots from
        // that.
        while (robots.SpawnRobot(level.GetCellMapContext(2), lastPath)) { }
        // Integer maths picks the last fifth of the walk: with 26 steps, 26 × 4 / 5 = 20 are
        // skipped and the last 6 remain.
        var pathEnd = lastPath.Steps.Skip(lastPath.Steps.Count * 4 / 5).Select(s => level.GetCellMapContext(2).GetCellInContext(s.x, s.y));
        Assert.Equal(3, Placed("Robot").Count);
        Assert.All(Placed("Robot"), p => Assert.Contains(p, pathEnd));
    }

    [Fact]
    public void WalkStaysInsideItsMapAndBlockLimits()
    {
        Host.Reset();
        RandomWalkSettings settings = new GameObject("Walk").AddComponent<RandomWalkSettings>();
        settings.mapWidth = settings.mapHeight = 8;
        settings.startX = settings.startY = 0;
        settings.useBlockLimits = true;
        // With these limits the test expects x never above 5 and y never above 4, inside the 8 × 8
        // map.
        settings.cellBlockLimits = new CellBlock(5, 4, 0, 0);
        for (int run = 0; run < 20; run++)
        {
            CellMap map = new CellMap(8, 8);
            RandomWalkPath path = new RandomWalkPath(map, new RandomWalkStep(RandomWalkDirection.Unknown, 0, 0, map), settings);
            // Step returns false once the walk can go no further, so each run walks to its end.
            while (path.Step()) { }

            Assert.All(path.Steps, s => Assert.True(s.x <= 5 && s.y <= 4 && map.IsValidCell(s)));
            for (int i = 1; i < path.Steps.Count; i++)
                Assert.Equal(1, Mathf.Abs(path.Steps[i].x - path.Steps[i - 1].x) + Mathf.Abs(path.Steps[i].y - path.Steps[i - 1].y));
            // x × 8 + y gives each cell of the 8-wide map its own key, for example (3, 2) → 26; as
            // many keys as steps means no cell was visited twice.
            Assert.Equal(path.Steps.Count, path.Steps.Select(s => s.x * 8 + s.y).Distinct().Count());
        }
    }

    [Fact]
    public void GatesJoinConsecutiveChambersOnTheirSharedEdge()
    {
        Host.Reset();
        GameObject go = new GameObject("Map");
        MapBuilder builder = new MapBuilder(WorldSettings(go, 5), go.AddComponent<RandomWalkSettings>());
        while (builder.Step()) { }

        Assert.Equal(5, builder.GetChambersReady());
        // The last chamber has no next chamber, so it has no gateway.
        Assert.Null(builder.GetGateway(4));
        for (int i = 0; i < 4; i++)
        {
            Cell from = builder.GetChamberWorldLoc(i), to = builder.GetChamberWorldLoc(i + 1);
            Gateway gate = builder.GetGateway(i);
            Cell entry = gate.GetGateEntryOne(), exit = gate.GetGateExitOne();
            Assert.Equal(1, Mathf.Abs(to.x - from.x) + Mathf.Abs(to.y - from.y));
            // Facing cells: the entry on the edge toward the next chamber, the exit on the opposite edge of it.
            Assert.Equal(to.x - from.x, (entry.x - exit.x) / 19);
            Assert.Equal(to.y - from.y, (entry.y - exit.y) / 19);
            Assert.True(builder.GetChamberCellMap(i).Cell[entry.x, entry.y]);
            Assert.True(builder.GetChamberCellMap(i + 1).Cell[exit.x, exit.y]);
            Assert.True(builder.GetChamberCellMap(i).Cell[gate.GetGateEntryTwo().x, gate.GetGateEntryTwo().y]);
        }
    }

    [Fact]
    public void RuleWithNoChoiceLeavesTheCellUnfilledAndAStuckWalkUnmoved()
    {
        Host.Reset();
        TestScene.Centre("RC_Floor", Host.NewPrefab("Floor"));
        Level level = new GameObject("Level").AddComponent<Level>();
        level.floorTilePicker = new GameObject("Floor tiles").AddComponent<LevelObjectPicker>();
        AddChoice(level.floorTilePicker, "RC_Floor", (RandomWalkDirection.Unknown, true));
        CellMap map = new CellMap(20, 20);
        // Only the corner's two neighbours are open; the corner (0, 0) stays closed, and it is the
        // cell no rule can fill.
        map.Cell[1, 0] = map.Cell[0, 1] = true;
        RandomWalkSettings settings = new GameObject("Walk").AddComponent<RandomWalkSettings>();
        RandomWalkPath path = new RandomWalkPath(map, new RandomWalkStep(RandomWalkDirection.Unknown, 0, 0, map), settings);
        level.AddNewChamber(map, path, new Cell(0, 0));
        // FinishReceivingMapData ends the map input, after which Level moves on to placing tiles.
        level.FinishReceivingMapData();

        Host.Frames(10);

        // Cell (0, 0) is closed and nothing else matches: Level keeps trying it, placing nothing.
        Assert.Null(level.floorTilePicker.PickRecyclingCentre(map, new Cell(0, 0)));
        // After 10 frames Level is still placing floor tiles, since the unfillable cell holds it
        // there.
        Assert.Equal(Level.LevelBuildStage.PlacingFloorTiles, level.stage);
        Assert.Empty(Placed("Floor"));
        // From the corner, the ways on the map are taken.
        Assert.False(path.Step());
        Assert.Single(path.Steps);
    }
}
