/*
 * Schedules WorldCellStatus updates for one WorldStatus. Every cell starts in a priority queue;
 * each single-cell update dequeues one index, updates it and enqueues it again with a priority
 * taken from its last timestamp. In OneCellPerFrame mode, a cell that falls behind switches the
 * manager to AllCellsPerFrame. A full pass with no cell behind switches it back. ConstantTime, the
 * starting mode, updates one cell per call and never switches. Each update clamps the elapsed time
 * and advances the cell's timestamp by the clamped amount only.
 */
using UnityEngine;
using System;

public class WorldCellStatusManager
{
    // HACKY UPDATE STUFF
    static DateTime REF_DATE = new DateTime(1963, 11, 23);
    static TimeSpan MAX_TIMESTEP_EACH_UPDATE = new TimeSpan(1, 0, 0); // Cap all timesteps at 1 hour.
    /// <summary>
    /// Any backlog longer than one day is discarded.
    /// </summary>
    static TimeSpan BACKLOG_TIMESPAN_CUTOFF = new TimeSpan(1, 0, 0, 0);
    static UpdateMode myUpdateMode = UpdateMode.ConstantTime;
    PriorityQueue<float, int> cellStatusQueue = new PriorityQueue<float, int>();
    int _cellInd;
    bool _behindScheduleOverall;
    bool _behindScheduleThisCell;

    public DateTime MostRecentUpdateTime { get; set; }

    public WorldCellStatusManager(WorldStatus worldStatus)
    {
        MyWorldStatus = worldStatus;

        for (int i = 0; i < MyWorldStatus.NumCells; i++)
        {
            cellStatusQueue.Enqueue(0, i);
        }
    }

    float GeneratePriorityForCellStatus(int ind)
    {

        // The priority is the number of seconds between a fixed reference time and the cell's last
        // timestamp.
        float pr = (float)((MyWorldStatus.CellStatus[ind].LastTimeStamp) - REF_DATE).TotalSeconds;
        return pr;
    }

    public WorldStatus MyWorldStatus { get; private set; }



    public static UpdateMode MyUpdateMode
    {
        get
        {
            return myUpdateMode;
        }
    }

    public void DoUpdate()
    {


        switch (MyUpdateMode)
        {
            case UpdateMode.AllCellsPerFrame:
                DoUpdateAllCells();
                break;
            case UpdateMode.OneCellPerFrame:
                DoUpdateOneCell();
                break;
            case UpdateMode.ConstantTime:
                DoUpdateOneCell();
                break;
        }





    }

    void DoUpdateAllCells()
    {
        _behindScheduleOverall = false;
        _cellInd = 0;
        while (_cellInd < MyWorldStatus.NumCells)
        {
            // The OR keeps the flag set if any cell in the pass fell behind.
            _behindScheduleOverall |= UpdateCell(_cellInd);

            _cellInd++;
        }

        if (_behindScheduleOverall == false)
        {
            myUpdateMode = UpdateMode.OneCellPerFrame;
            Debug.Log("Back on schedule. Switching to one cell mode.");
        }

    }

    void DoUpdateOneCell()
    {
        _cellInd = cellStatusQueue.Dequeue();

        if (MyUpdateMode == UpdateMode.OneCellPerFrame)
        {
            if (UpdateCell(_cellInd))
            {
                myUpdateMode = UpdateMode.AllCellsPerFrame;
                Debug.Log("Behind schedule. Switching to all cells mode.");
            }
        }
        else if (MyUpdateMode == UpdateMode.ConstantTime)
        {
            UpdateCell(_cellInd);
        }

        // dirty prio
        cellStatusQueue.Enqueue(GeneratePriorityForCellStatus(_cellInd), _cellInd);
    }

    bool UpdateCell(int cellIndex)
    {
        _behindScheduleThisCell = false;

        DateTime ct = TimeController.GetTime();
        TimeSpan timeStep = (ct) - (MyWorldStatus.CellStatus[cellIndex].LastTimeStamp);

        if (timeStep > BACKLOG_TIMESPAN_CUTOFF)
        {
            // Assume it's always been night.
            MyWorldStatus.CellStatus[cellIndex].LastTimeStamp = ct - BACKLOG_TIMESPAN_CUTOFF;
            timeStep = MAX_TIMESTEP_EACH_UPDATE;
            _behindScheduleThisCell = true;
        }
        else if (timeStep > MAX_TIMESTEP_EACH_UPDATE)
        {
            timeStep = MAX_TIMESTEP_EACH_UPDATE;
            _behindScheduleThisCell = true;
        }
        else if (timeStep < TimeSpan.Zero)
        {
            // A clock that moved backwards gives a zero step and restamps the cell to now.
            timeStep = TimeSpan.Zero;
            MyWorldStatus.CellStatus[cellIndex].LastTimeStamp = ct;
        }

        MyWorldStatus.CellStatus[cellIndex].UpdateStatusOccasional((float)timeStep.TotalSeconds, MyWorldStatus, cellIndex);
        // Advances by the clamped step rather than jumping to now, so a lagging cell catches up
        // gradually.
        MyWorldStatus.CellStatus[cellIndex].LastTimeStamp += timeStep;

        // Tracks the latest timestamp that any cell has reached.
        if (MyWorldStatus.CellStatus[cellIndex].LastTimeStamp > MostRecentUpdateTime)
            MostRecentUpdateTime = MyWorldStatus.CellStatus[cellIndex].LastTimeStamp;

        return _behindScheduleThisCell;
    }

}
