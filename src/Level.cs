/*
 * Builds the level chamber by chamber as map data arrives, spreading the work over frames. Each
 * Step advances a state machine that fills one cell of the current chamber with a floor tile, then
 * one with flora, and after both passes places the locked gate to the next chamber and opens older
 * gates. LevelBuilder feeds chambers and gates through AddNewChamber, AddNewGate and
 * FinishReceivingMapData. The chamber, path and item lists share one index per chamber, and
 * gates[i] joins chamber i to chamber i+1. nextChamberToFill is both the chamber being built and
 * the count of finished ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour
{
    /// <summary>
    /// World size of one map cell, and the spacing between chamber origins on the world grid.
    /// </summary>
    float                               cellSize = 16f;
    float                               worldCellSize = 320f;
    List<CellMapContext>                cellMapContexts = new List<CellMapContext>();
    List<RandomWalkPath>                paths = new List<RandomWalkPath>();
    List<Gateway>                       gates = new List<Gateway>();
    /// <summary>
    /// Items created for each chamber, kept so that UnloadChamber can shut them down.
    /// </summary>
    List<List<RecycleableItem>>         levelItemsByChamber = new List<List<RecycleableItem>>();

    int                                 nextChamberToFill = 0;
    /// <summary>
    /// Scan cursor within the current chamber: columns advance first, then rows, starting from
    /// (0,0).
    /// </summary>
    int                                 nextRowToFill = 0;
    int                                 nextColToFill = 0;
    public int                          stepsPerUpdate = 1;
    public LevelBuildStage              stage = LevelBuildStage.WaitingForChamber;
    bool                                doneGettingMapData = false;

    /// <summary>
    /// this is used for deciding what RCs to dump into the level for tiles / terrain
    /// </summary>
    public LevelObjectPicker floorTilePicker;

    /// <summary>
    /// this is used for deciding what RCs to dump into the level for flora
    /// </summary>
    public LevelObjectPicker floraPicker;

    /// <summary>
    /// prefab to pop in when the door closes
    /// </summary>
    public GateObject gateObjectHorizPrefab;
    public GateObject gateObjectVertPrefab;

    public enum LevelBuildStage
    {
        WaitingForChamber,
        PlacingFloorTiles,
        PlacingFlora,
        PlacingGate,
        UnlockingGates,
        Done
    }

    public int NumChambersTotal
    {
        get { return cellMapContexts.Count; }
    }

    public bool DoneGettingMapData
    {
        get {
            return doneGettingMapData;
        }
    }

    public int NumChambersReady
    {
        get { return nextChamberToFill; }
    }

    /// <summary>
    /// Shuts down and removes items from the front until the chamber's list is empty; the chamber
    /// itself stays registered.
    /// </summary>
    public void UnloadChamber(int chamber)
    {
        while(levelItemsByChamber[chamber].Count > 0)
        {
            levelItemsByChamber[chamber][0].ShutDownRecycleable();
            levelItemsByChamber[chamber].RemoveAt(0);
        }
    }

    public void LockGate(int gate)
    {
        gates[gate].Lock();
    }

    public Rect GetBoundsForChamber(int chamber)
    {
        return cellMapContexts[chamber].GetInnerBounds();
    }

    /// <summary>
    /// Maps a fraction of the chamber's walk path to the corner position of that step; position
    /// should lie in [0,1), and with 50 steps a position of 0.5 picks step 25.
    /// </summary>
    public Vector3 GetPositionInChamber(int chamber, float position)
    {
        int walkIndex = (int)(paths[chamber].Steps.Count * position);
        int col = paths[chamber].Steps[walkIndex].x;
        int row = paths[chamber].Steps[walkIndex].y;
        Vector3 cCell = cellMapContexts[chamber].GetCellInContext(col, row);
        return cCell;
    }

    public void AddNewChamber(CellMap cellMap, RandomWalkPath path, Cell worldLocation)
    {
        // The chamber's corner is its world-grid location times worldCellSize, so location (2,1)
        // starts at (640,320).
        cellMapContexts.Add(new CellMapContext(cellSize, new Vector3(worldLocation.x, worldLocation.y, 0) * worldCellSize, cellMap));
        
        paths.Add(path);
        levelItemsByChamber.Add(new List<RecycleableItem>());
    }

    public void AddNewGate(Gateway gateway)
    {
        gates.Add(gateway);        
    }

    public void FinishReceivingMapData()
    {
        doneGettingMapData = true;
    }

    public CellMapContext GetCellMapContext(int chamber)
    {
        return cellMapContexts[chamber];
    }

    public RandomWalkPath GetPath(int chamber)
    {
        return paths[chamber];
    }
    

    void Update()
    {
        for (int i=0; i<stepsPerUpdate; i++)
            Step();
    }

    void Step()
    {
        // state handling
        if (stage == LevelBuildStage.WaitingForChamber)
        {
            // Building starts only once the gate leaving this chamber has arrived, or no more data
            // will come, because PlacingGate needs gates[nextChamberToFill].
            if (nextChamberToFill < cellMapContexts.Count && 
                (nextChamberToFill < gates.Count || doneGettingMapData)) 
            {
                stage = LevelBuildStage.PlacingFloorTiles;
            }
        }
        else if (stage == LevelBuildStage.PlacingFloorTiles)
        {
            // determine the next place to build
            Cell next = new Cell(nextColToFill, nextRowToFill);
            string recyclingCentreToUse = floorTilePicker.PickRecyclingCentre(cellMapContexts[nextChamberToFill].CellMap, next);

            // If CreateNew returns null the cursor stays where it is, so the same cell is retried
            // on the next step.
            bool complete = true;
            var item = RecyclingCentre.CreateNew(recyclingCentreToUse, cellMapContexts[nextChamberToFill].GetCellInContext(next.x, next.y));
            if (item == null)
            {
                complete = false;
            }
            else
            {
                levelItemsByChamber[nextChamberToFill].Add(item);
            }

            if (complete)
            {
                nextColToFill++;

                // After the last column the scan wraps to the next row, and after the last row it
                // resets and moves to flora; a 20x20 map takes 400 successful steps per stage.
                if (nextColToFill == cellMapContexts[nextChamberToFill].CellMap.Width)
                {
                    nextColToFill = 0;
                    nextRowToFill++;
                    if (nextRowToFill == cellMapContexts[nextChamberToFill].CellMap.Height)
                    {
                        stage = LevelBuildStage.PlacingFlora;
                        nextRowToFill = 0;
                    }
                }
            }
        }
        else if (stage == LevelBuildStage.PlacingFlora)
        {
            // determine the next place to build
            Cell next = new Cell(nextColToFill, nextRowToFill);
            string recyclingCentreToUse = floraPicker.PickRecyclingCentre(cellMapContexts[nextChamberToFill].CellMap, next);

            bool complete = true;
            var item = RecyclingCentre.CreateNew(recyclingCentreToUse, cellMapContexts[nextChamberToFill].GetCellInContext(next.x, next.y));
            if (item == null)
            {
                complete = false;
            }
            else
            {
                levelItemsByChamber[nextChamberToFill].Add(item);
            }

            if (complete)
            {
                nextColToFill++;

                if (nextColToFill == cellMapContexts[nextChamberToFill].CellMap.Width)
                {
                    nextColToFill = 0;
                    nextRowToFill++;
                    if (nextRowToFill == cellMapContexts[nextChamberToFill].CellMap.Height)
                    {
                        stage = LevelBuildStage.PlacingGate;
                        nextRowToFill = 0;
                    }
                }
            }
        }
        else if (stage == LevelBuildStage.PlacingGate)
        {
            // The last chamber has no outgoing gate, so it goes straight to unlocking. If it is
            // the last chamber received so far but more data may still come, neither branch runs
            // and the stage waits.
            if (doneGettingMapData && nextChamberToFill == NumChambersTotal - 1)
            {
                stage = LevelBuildStage.UnlockingGates;
            }
            else if (nextChamberToFill < NumChambersTotal - 1)
            {
                Debug.Log("Placing gate " + nextChamberToFill);
                Vector3 cmPos = gates[nextChamberToFill].GetGateCentreWorld(
                    cellMapContexts[nextChamberToFill],
                    cellMapContexts[nextChamberToFill + 1]);

                // A differing corner x means the chambers sit side by side, so the vertical prefab
                // is used; otherwise they are stacked and the horizontal one is used.
                if (cellMapContexts[nextChamberToFill].CornerOffset.x != cellMapContexts[nextChamberToFill + 1].CornerOffset.x)
                {
                    var gateObject = UnityEngine.Object.Instantiate<GateObject>(
                        gateObjectVertPrefab,
                        cmPos,
                        UnityEngine.Quaternion.identity);

                    gates[nextChamberToFill].AssignGateObject(gateObject);
                }
                else
                {
                    var gateObject = UnityEngine.Object.Instantiate<GateObject>(
                        gateObjectHorizPrefab,
                        cmPos,
                        UnityEngine.Quaternion.identity);

                    gates[nextChamberToFill].AssignGateObject(gateObject);
                }

                // New gates start locked and open only during UnlockingGates for a later chamber.
                gates[nextChamberToFill].Lock();

                stage = LevelBuildStage.UnlockingGates;
            }
        }
        else if (stage == LevelBuildStage.UnlockingGates)
        {
            // Gate n-2 leads into chamber n-1 and opens once chamber n is built, which keeps the
            // opened area one chamber behind the build. With chambers 0 to 2, gate 0 opens only
            // after chamber 2 is built, together with gate 1 as the final gate.
            int prevChamberIndex = nextChamberToFill - 2;
            int thisChamberIndex = nextChamberToFill - 1;

            if (prevChamberIndex >= 0)
            {
                Debug.Log("Opening gate " + prevChamberIndex + ".");
                gates[prevChamberIndex].Unlock();
            }

            // The final chamber also opens the gate into itself, then moves nextChamberToFill past
            // the end and stops.
            if (nextChamberToFill == NumChambersTotal - 1 && doneGettingMapData)
            {
                if (thisChamberIndex >= 0)
                {
                    Debug.Log("Opening gate " + thisChamberIndex + " (final).");
                    gates[thisChamberIndex].Unlock();
                }

                nextChamberToFill++;
                stage = LevelBuildStage.Done;
            }
            else
            {
                nextChamberToFill++;
                stage = LevelBuildStage.WaitingForChamber;
            }
        }
    }
}
