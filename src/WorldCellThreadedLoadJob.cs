/*
 * Wraps one world cell in a ThreadedJob labelled with the cell's name, keeping a reference to it.
 */
using UnityEngine;

public class WorldCellThreadedLoadJob : ThreadedJob
{
    WorldCell myCell;
    public WorldCellThreadedLoadJob(WorldCell cell) : base("Cell Geom Generator: " + cell.name)
    {
        myCell = cell;
    }

    public override void DoJob()
    {
    }
}
