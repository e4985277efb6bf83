/*
 * A single manager that spreads cell refreshes over frames. Cells register through AddCell, which
 * creates the manager object on first use. Each Update gives one registered cell, in round-robin
 * order, its occasional refresh. Every frame it also animates the cells around the first master
 * driver's current cell on that driver's nearest world.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldCellManager : MonoBehaviour
{

    static WorldCellManager wcmInstance;

    private PriorityQueue<int, WorldCell> cellStatusQueue;

    private List<WorldCell> CellList = new List<WorldCell>();

    private int nextActiveCellToUpdate;

    int driverCell;
    WorldInstance driverWorldInstance;

    int animateCellRadius = 5;

    void Awake()
    {
        if (wcmInstance != null)
        {
            // Only the extra component is destroyed; its GameObject remains.
            Destroy(this);
            Debug.LogError("There should not be more than one WorldCellManagers. Stop trying to make more, you jackanape.");
            return;
        }
        else
        {
            wcmInstance = this;
        }

        // The radius scales with the aspect ratio: at 1920x1080 it is 40/1080*1920, about 71.1,
        // divided by 6, which truncates to 11.
        animateCellRadius = (int)((40f / Screen.height * Screen.width) / 6f);
    }

    public static void AddCell(WorldCell ws)
    {
        EnsureMangerExists();
        wcmInstance.CellList.Add(ws);
    }

    static void EnsureMangerExists()
    {
        if (wcmInstance == null)
        {
            GameObject go = new GameObject("World Slice Manager");
            go.AddComponent<WorldCellManager>();
        }
    }

	// Update is called once per frame
	void Update () {

	    if(Folk.MasterDriver!= null && Folk.MasterDriver.Count > 0 && Folk.MasterDriver[0].LastNearestWorld != null)
        {
            driverWorldInstance = Folk.MasterDriver[0].LastNearestWorld;
            driverCell = Folk.MasterDriver[0].LastCellIndexOnWorld;
        }
        else
        {
            driverWorldInstance = null;
        }

        if (CellList.Count > 0)
        {
            // Wraps the round-robin index, including after cells were added or the list got
            // shorter.
            if (nextActiveCellToUpdate >= CellList.Count)
            {
                nextActiveCellToUpdate = 0;
            }

            if (CellList[nextActiveCellToUpdate].gameObject.activeInHierarchy == false)
            {
                Debug.LogWarning("Somehow we think cell " + nextActiveCellToUpdate + " is active but it isn't.");
            }

            // Distant cells are snapped to their values, while nearer ones are left to the
            // per-frame animation below.
            if (driverWorldInstance != null && driverWorldInstance.MyWorldStatus.DiffBetweenCells(driverCell, CellList[nextActiveCellToUpdate].CellIndex) >= animateCellRadius)
            {
                CellList[nextActiveCellToUpdate].RefreshCellInstance_Occasional_Unanimated();
            }
            CellList[nextActiveCellToUpdate].RefreshCellInstance_Occasional_All();

            nextActiveCellToUpdate++;
        }


        if (driverWorldInstance != null)
        {
            // Offset 0 animates the driver's cell twice; a radius of 11 covers 21 distinct cells,
            // from driverCell-10 to driverCell+10.
            for (int i = 0; i < animateCellRadius; i++)
            {
                WorldCell wc = driverWorldInstance.WorldCells[driverWorldInstance.MyWorldStatus.WrapCellIndex(driverCell + i)];
                wc.RefreshCellInstance_Animate();

                wc = driverWorldInstance.WorldCells[driverWorldInstance.MyWorldStatus.WrapCellIndex(driverCell - i)];
                wc.RefreshCellInstance_Animate();
            }
        }
	}

}
