using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the map one walk step per Step(). First a walk over the world map lays out the chambers,
/// one per step, so neighbouring chambers in the chain always share an edge. Then each chamber walk
/// fills its own cell map, from the opening it is entered by to the opening of the gateway to the
/// next chamber. A chamber is ready once its walk is permanent and its outgoing gateway finalised.
/// </summary>
public class MapBuilder
{
    RandomWalkSettings          worldSettings;
    RandomWalkSettings          chamberSettings;

    RandomWalkPath              worldPath;
    bool                        worldDone = false;

    List<CellMap>               chamberMaps = new List<CellMap>();
    List<RandomWalkPath>        chamberPaths = new List<RandomWalkPath>();
    List<Gateway>               gateways = new List<Gateway>();
    int                         chambersReady = 0;

    /// <summary>
    /// The chamber settings' own target is kept for the last chamber. The chambers before it aim
    /// their walks at their exit.
    /// </summary>
    bool                        useLastTarget;
    int                         lastTargetX, lastTargetY;

    public MapBuilder(RandomWalkSettings world, RandomWalkSettings chamber)
    {
        worldSettings = world;
        chamberSettings = chamber;
        useLastTarget = chamber.useTargetLocation;
        lastTargetX = chamber.targetLocationX;
        lastTargetY = chamber.targetLocationY;

        CellMap worldMap = new CellMap(world.mapWidth, world.mapHeight);
        worldPath = new RandomWalkPath(worldMap, new RandomWalkStep(RandomWalkDirection.Unknown, world.startX, world.startY, worldMap), world);
    }

    /// <returns>true while there is more to build after this step</returns>
    public bool Step()
    {
        if (!worldDone)
        {
            // Each world step is one more chamber. The walk ends when it is stuck or at its limit.
            if (!worldPath.Step())
            {
                worldDone = true;
                foreach (var location in worldPath.Steps)
                {
                    chamberMaps.Add(new CellMap(chamberSettings.mapWidth, chamberSettings.mapHeight));
                }
            }
            return true;
        }

        if (chambersReady == chamberMaps.Count)
        {
            return false;
        }

        if (chamberPaths.Count == chambersReady)
        {
            StartChamberWalk();
            return true;
        }

        RandomWalkPath path = chamberPaths[chambersReady];
        Gateway exit = GetGateway(chambersReady);
        bool stepped = path.Step();
        RandomWalkStep last = path.Steps[path.Steps.Count - 1];

        if (exit == null ? !stepped : IsCell(last, exit.GetGateEntryOne()) || IsCell(last, exit.GetGateEntryTwo()))
        {
            path.MakePermanent();
            if (exit != null)
            {
                exit.Finalise();
            }
            chambersReady++;
        }
        else if (!stepped)
        {
            // Stuck before the exit: walk again from the entry.
            path.Reset();
        }

        return chambersReady < chamberMaps.Count;
    }

    void StartChamberWalk()
    {
        int chamber = chamberPaths.Count;
        Cell start = new Cell(chamberSettings.startX, chamberSettings.startY);
        if (chamber > 0)
        {
            start = gateways[chamber - 1].GetGateExitOne();
        }

        chamberSettings.useTargetLocation = useLastTarget;
        chamberSettings.targetLocationX = lastTargetX;
        chamberSettings.targetLocationY = lastTargetY;
        if (chamber < chamberMaps.Count - 1)
        {
            Gateway gate = new Gateway(GetChamberWorldLoc(chamber), GetChamberWorldLoc(chamber + 1), chamberMaps[chamber], chamberMaps[chamber + 1]);
            gateways.Add(gate);
            chamberSettings.useTargetLocation = true;
            chamberSettings.targetLocationX = gate.GetGateEntryOne().x;
            chamberSettings.targetLocationY = gate.GetGateEntryOne().y;
        }

        CellMap map = chamberMaps[chamber];
        chamberPaths.Add(new RandomWalkPath(map, new RandomWalkStep(RandomWalkDirection.Unknown, start.x, start.y, map), chamberSettings));
    }

    static bool IsCell(Cell a, Cell b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public int GetChambersReady()
    {
        return chambersReady;
    }

    public CellMap GetChamberCellMap(int chamber)
    {
        return chamberMaps[chamber];
    }

    public RandomWalkPath GetChamberPath(int chamber)
    {
        return chamberPaths[chamber];
    }

    public Cell GetChamberWorldLoc(int chamber)
    {
        return worldPath.Steps[chamber];
    }

    /// <summary>
    /// Gateway i joins chamber i to chamber i + 1, so the last chamber has none.
    /// </summary>
    public Gateway GetGateway(int chamber)
    {
        if (chamber < gateways.Count)
        {
            return gateways[chamber];
        }
        return null;
    }

    public void DrawGizmos(float cellSize)
    {
        float worldCellSize = cellSize * chamberSettings.mapWidth;
        worldPath.DrawGizmos(Color.grey, worldCellSize, false, Vector3.zero);

        for (int i = 0; i < chamberPaths.Count; i++)
        {
            Vector3 corner = new Vector3(GetChamberWorldLoc(i).x, GetChamberWorldLoc(i).y, 0) * worldCellSize;
            chamberPaths[i].DrawGizmos(i < chambersReady ? Color.green : Color.yellow, cellSize, true, corner);
        }

        foreach (var gate in gateways)
        {
            gate.DrawGizmos(Color.red, Color.blue, worldCellSize);
        }
    }
}
