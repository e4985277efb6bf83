/*
 * Rule components that choose which recycling centre to spawn at a map cell. A picker checks its
 * choices in list order and returns the first whose conditions all hold. Each condition tests one
 * neighbouring cell, or the cell itself, against a required value.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelObjectPicker : MonoBehaviour
{
    public List<LevelObjectChoice> choices = new List<LevelObjectChoice>();

    /// <summary>
    /// Returns null when no choice matches, so list order sets the priority.
    /// </summary>
    public string PickRecyclingCentre(CellMap map, Cell cell)
    {
        for (int index = 0; index < choices.Count; index++)
        {
            if (choices[index].Evaluate(map, cell))
            {
                return choices[index].RCToUse;
            }
        }

        return null;
    }
}

public class LevelObjectChoice : MonoBehaviour
{
    public List<LevelObjectCondition> conditions = new List<LevelObjectCondition>();
    public string RCToUse = string.Empty;

    /// <summary>
    /// Every condition is checked with no early exit, and an empty list always matches.
    /// </summary>
    public bool Evaluate(CellMap map, Cell cell)
    {
        bool decision = true;
        foreach(var condition in conditions)
        {
            if (!condition.Evaluate(map, cell))
                decision = false;
        }

        return decision;
    }
}

public class LevelObjectCondition : MonoBehaviour
{
    public RandomWalkDirection  direction;
    public bool                 directionActive;

    public bool Evaluate(CellMap map, Cell cell)
    {
        Cell comparisonCell = new Cell(-1, -1);
        switch(direction)
        {
            case RandomWalkDirection.Down:
                // Down is y-1 and Up is y+1, matching the upward-growing rows of CellMapContext;
                // Unknown tests the cell itself.
                comparisonCell = new Cell(cell.x, cell.y - 1);
                break;
            case RandomWalkDirection.Up:
                comparisonCell = new Cell(cell.x, cell.y + 1);
                break;
            case RandomWalkDirection.Left:
                comparisonCell = new Cell(cell.x - 1, cell.y);
                break;
            case RandomWalkDirection.Right:
                comparisonCell = new Cell(cell.x + 1, cell.y);
                break;
            case RandomWalkDirection.Unknown:
                comparisonCell = new Cell(cell.x, cell.y);
                break;
        }

        // When IsValidCell rejects the cell, the condition fails regardless of directionActive.
        if (map.IsValidCell(comparisonCell))
        {
            return map.Cell[comparisonCell.x, comparisonCell.y] == directionActive;
        }
        else
        {
            return false;
        }
    }
}
