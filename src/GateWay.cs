/*
 * Describes a two-cell-wide opening on the shared edge of two neighbouring chambers, holding its
 * cells in each chamber's own map coordinates. The constructor picks the side from the two
 * chambers' world locations and a random offset along that side, and Finalise writes the cells
 * into both maps. Level later attaches a GateObject through AssignGateObject, positions it with
 * GetGateCentreWorld, and then toggles it with Lock and Unlock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gateway
{
    /// <summary>
    /// World-grid locations of the two chambers; only their relative order decides which edge the
    /// gate uses.
    /// </summary>
    Cell firstLocation, secondLocation;
    CellMap firstMap, secondMap;

    /// <summary>
    /// Gate cells in the first and second map; each list holds two adjacent cells, or none when the
    /// two locations coincide.
    /// </summary>
    List<Cell> cellsFirst = new List<Cell>();
    List<Cell> cellsSecond = new List<Cell>();
    GateObject gateObject = null;

    public Gateway(Cell firstLocation, Cell secondLocation, CellMap firstMap, CellMap secondMap)
    {
        this.firstLocation = firstLocation;
        this.secondLocation = secondLocation;
        this.firstMap = firstMap;
        this.secondMap = secondMap;

        // One random value drives both offsets, so sx and sy take the same fraction of each
        // dimension.
        float randomX = UnityEngine.Random.value;
        int sx = (int)(randomX * firstMap.Width);
        int sy = (int)(randomX * firstMap.Height);
        // Clamping to [2, Width-4] keeps both gate cells (offset and offset+1) away from the
        // corners: for Width 20 and a value of 0.95, sx is 19 and is clamped to 16.
        sx = Mathf.Clamp(sx, 2, firstMap.Width - 4);
        sy = Mathf.Clamp(sy, 2, firstMap.Height - 4);



        // A larger first x means the second chamber lies to the left, so the gate sits on the
        // first map's column 0 and the second map's last column; the other branches mirror this
        // for right, below and above.
        if (firstLocation.x > secondLocation.x)
        {
            cellsFirst.Add(new Cell(0, sy));
            cellsFirst.Add(new Cell(0, sy + 1));

            cellsSecond.Add(new Cell(secondMap.Width - 1, sy));
            cellsSecond.Add(new Cell(secondMap.Width - 1, sy + 1));
        }
        else if (firstLocation.x < secondLocation.x)
        {
            cellsFirst.Add(new Cell(firstMap.Width - 1, sy));
            cellsFirst.Add(new Cell(firstMap.Width - 1, sy + 1));

            cellsSecond.Add(new Cell(0, sy));
            cellsSecond.Add(new Cell(0, sy + 1));
        }
        else if (firstLocation.y > secondLocation.y)
        {
            cellsFirst.Add(new Cell(sx, 0));
            cellsFirst.Add(new Cell(sx + 1, 0));

            cellsSecond.Add(new Cell(sx, secondMap.Height - 1));
            cellsSecond.Add(new Cell(sx + 1, secondMap.Height - 1));
        }
        else if (firstLocation.y < secondLocation.y)
        {
            cellsFirst.Add(new Cell(sx, firstMap.Height - 1));
            cellsFirst.Add(new Cell(sx + 1, firstMap.Height - 1));

            cellsSecond.Add(new Cell(sx, 0));
            cellsSecond.Add(new Cell(sx + 1, 0));
        }
        else
        {
            // Equal locations leave both lists empty, so the entry and exit getters below throw.
            Debug.Log("Gate generation failed.");
        }
    }

    public void AssignGateObject(GateObject gateObject)
    {
        this.gateObject = gateObject;
    }

    /// <summary>
    /// Requires AssignGateObject to have been called first.
    /// </summary>
    public void Lock()
    {
        gateObject.Lock();
    }

    public void Unlock()
    {
        gateObject.Unlock();
    }

    public Cell GetGateEntryOne()
    {
        if (cellsFirst.Count > 0)
        {
            return cellsFirst[0];
        }
        else
        {
            throw new Exception("Can't get the gateway entry as it hasn't been generated yet.");
        }
    }

    public Cell GetGateEntryTwo()
    {
        if (cellsFirst.Count > 1)
        {
            return cellsFirst[1];
        }
        else
        {
            throw new Exception("Can't get gateway entry two.");
        }
    }

    public Cell GetGateExitOne()
    {
        if (cellsSecond.Count > 0)
        {
            return cellsSecond[0];
        }
        else
        {
            throw new Exception("Can't get the gateway exit as it hasn't been generated yet.");
        }
    }

    public Cell GetGateExitTwo()
    {
        if (cellsSecond.Count > 1)
        {
            return cellsSecond[1];
        }
        else
        {
            throw new Exception("Can't get gateway exit two.");
        }
    }

    /// <summary>
    /// Averages the corner positions of all gate cells from both chambers, each converted with its
    /// own context; with two cells per side the summed positions are divided by four.
    /// </summary>
    public Vector3 GetGateCentreWorld(CellMapContext contextOne, CellMapContext contextTwo)
    {
        Vector3 centerOne = new Vector3(0, 0, 0);
        foreach (var cell in cellsFirst)
        {
            centerOne += contextOne.GetCellInContext(cell.x, cell.y);
        }

        Vector3 centerTwo = new Vector3(0, 0, 0);
        foreach (var cell in cellsSecond)
        {
            centerTwo += contextTwo.GetCellInContext(cell.x, cell.y);
        }

        Vector3 center = (centerOne + centerTwo) / (cellsFirst.Count + cellsSecond.Count);
        return center;
    }

    /// <summary>
    /// Sets every gate cell to true in both maps, so the two chamber edges agree at the opening.
    /// </summary>
    public void Finalise()
    {
        foreach (var cell in cellsFirst)
        {
            firstMap.Cell[cell.x, cell.y] = true;
        }

        foreach (var cell in cellsSecond)
        {
            secondMap.Cell[cell.x, cell.y] = true;
        }
    }

    /// <summary>
    /// The cube size is one map cell when a chamber spans worldCellSize, taken from the first map's
    /// width; each cube is shifted by half a cell so that it is centred on its cell.
    /// </summary>
    public void DrawGizmos(Color gateColour1, Color gateColour2, float worldCellSize)
    {
        Gizmos.color = gateColour1;
        float cs = worldCellSize / firstMap.Width;
        foreach (var cell in cellsFirst)
        {
            Vector3 p = worldCellSize * new Vector3(firstLocation.x, firstLocation.y, 0) + cs * new Vector3(cell.x, cell.y, 0) + cs * 0.5f * Vector3.one;
            p.z = 0;
            Gizmos.DrawCube(p, Vector3.one * cs);            
        }

        Gizmos.color = gateColour2;
        foreach (var cell in cellsSecond)
        {
            Vector3 p = worldCellSize * new Vector3(secondLocation.x, secondLocation.y, 0) + cs * new Vector3(cell.x, cell.y, 0) + cs * 0.5f * Vector3.one;
            p.z = 0;
            Gizmos.DrawCube(p, Vector3.one * cs);
        }
    }
}
