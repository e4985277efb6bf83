/*
 * A loading ticket tied to one world cell, with the cell index as its priority; DoneLoading
 * reports it finished to LoadingManager.
 */
using UnityEngine;

public class WorldCellLoadingTicket : LoadingTicket
{
    WorldCell myWorldCell;
    public WorldCellLoadingTicket(WorldCell wc)
    {
        myWorldCell = wc;
        Priority = myWorldCell.CellIndex;
    }

    public override void BeginLoading()
    {
    }

    public void DoneLoading()
    {
        LoadingManager.InformOfFinishedLoad(this);
    }

}
