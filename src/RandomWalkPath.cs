using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random walk path.
/// A path of steps taken by a random walk simulated by the command methods of this class.
/// A query for the permanent and temporary maps.
/// (The temporary map has all cells in the path marked as such.)
/// </summary>
public class RandomWalkPath
{
	private CellMap permanentMap;
	private CellMap temporaryMap;
	
	private float sameDirectionBonus;
	private int stepCount;
	/// <summary>
	/// -1 means no limit, since stepCount starts at 1 and only grows.
	/// </summary>
	private int stepNumberLimit = -1;
	
	private CellBlock limits;
	private RandomWalkSettings settings;
	
	private List<RandomWalkStep> steps = new List<RandomWalkStep>();

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="permMap">
	/// It is expected that the permanent map is agreed upon beforehand and given to this object at create time.
	/// </param>
	/// <param name="initialStep">
	/// The first step is the only step without one before it.
	/// This step must be given to the object at the constructor phase.
	/// </param>
	public RandomWalkPath(CellMap permMap, RandomWalkStep initialStep, RandomWalkSettings settings)
	{
		this.settings = settings;
		permanentMap = permMap;
		temporaryMap = new CellMap(permanentMap.Width, permanentMap.Height);
		initialStep.SetTemporaryMap(temporaryMap);
		steps.Add(initialStep);
		// The start cell is marked so the walk never comes back to it.
		temporaryMap.Cell[steps[0].x, steps[0].y] = true;
		
		// With settings given, limits and sameDirectionBonus are unused; Step picks its branch by
		// whether settings is null.
		stepNumberLimit = settings.stepNumberLimit;
		
		stepCount = 1;
	}
	
	/// <summary>
	/// This form has no step limit unless the overload below sets one.
	/// </summary>
	public RandomWalkPath(CellMap permMap, RandomWalkStep initialStep, CellBlock limits, float sameDirectionBonus)
	{
		this.sameDirectionBonus = sameDirectionBonus;
		permanentMap = permMap;
		temporaryMap = new CellMap(permanentMap.Width, permanentMap.Height);
		initialStep.SetTemporaryMap(temporaryMap);
		steps.Add(initialStep);
		temporaryMap.Cell[steps[0].x, steps[0].y] = true;
		this.limits = limits;
		stepCount = 1;
	}
	
	public RandomWalkPath(CellMap permMap, RandomWalkStep initialStep, CellBlock limits, float sameDirectionBonus, int stepNumberLimit) :
		this(permMap, initialStep, limits, sameDirectionBonus)
	{
		this.stepNumberLimit = stepNumberLimit;
	}
	
	/// <summary>
	/// A reference to the permanent map.
	/// </summary>
	public CellMap PermanentMap
	{
		get { return permanentMap; }
	}
	
	/// <summary>
	/// A reference to the temporary map.
	/// </summary>
	public CellMap TemporaryMap
	{
		get { return temporaryMap; }
	}
	
	/// <summary>
	/// A reference to the steps this path defines.
	/// </summary>
	public List<RandomWalkStep> Steps
	{
		get { return steps; }
	}

	/// <summary>
	/// Resets path to just the initial step.
	/// </summary>
	public void Reset ()
	{
		// A new map is used instead of clearing the old one, so anything still holding the old map
		// keeps its marks.
		temporaryMap = new CellMap(permanentMap.Width, permanentMap.Height);
		steps[0].SetTemporaryMap(temporaryMap);
		temporaryMap.Cell[steps[0].x, steps[0].y] = true;
		if (steps.Count > 1)
		{
			// Only the first step is kept; steps[0] is never removed.
			steps.RemoveRange(1, steps.Count - 1);
		}
		stepCount = 1;
	}
	
	/// <summary>
	/// Commands the path to take a step randomly.
	/// </summary>
	/// <returns>
	/// True if a step could be taken.
	/// False if, for whatever reason, a step could not be taken.
	/// </returns>
	public bool Step ()
	{
		// Equality check: a limit of 0 or below is never reached, and with limit 1 no step is ever
		// taken.
		if (stepCount == stepNumberLimit) return false;
	
		RandomWalkStep nextPickedStep = null;
		if (settings != null)
		{
			// The newest step chooses the next one and marks it on the temporary map itself.
			if (steps[steps.Count - 1].NextStep(ref nextPickedStep, settings))
			{
				steps.Add(nextPickedStep);
				stepCount++;
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (steps[steps.Count - 1].NextStep(ref nextPickedStep, sameDirectionBonus, limits))
			{
				steps.Add(nextPickedStep);
				stepCount++;
				return true;
			}
			else
			{
				return false;
			}
		}
	}	

	/// <summary>
	/// Draws the path with gizmos for debug purposes.
	/// </summary>
	/// <param name='pathColour'>
	/// Path colour.
	/// </param>
	/// <param name='cellSize'>
	/// Cell size.
	/// </param>
	/// <param name='useSolid'>
	/// Use solid.
	/// </param>
	/// <param name='offset'>
	/// Offset.
	/// </param>
	public void DrawGizmos (Color pathColour, float cellSize, bool useSolid, Vector3 offset)
	{	
		Gizmos.color = pathColour;
		
		foreach (RandomWalkStep step in steps)
		{
			Vector3 offset2 = new Vector3(step.x, step.y, 0) * cellSize + Vector3.one * cellSize * 0.5f + Vector3.forward * 2;
			if (useSolid) Gizmos.DrawCube(offset2 + offset, Vector3.one * cellSize);
			else Gizmos.DrawWireCube(offset2 + offset, Vector3.one * cellSize);
		}
	}
	
	public void TrimAfter (int x, int y)
	{
		// Stops before index 1, so the first two steps are always kept.
		for (int i = steps.Count - 1; i > 1; i --)
		{
			// Removes steps from the end back to the first match at (x, y), keeping that step; if
			// there is no match, everything past index 1 goes.
			if (steps[i].x == x && steps[i].y == y)	break;
			temporaryMap.Cell[steps[i].x, steps[i].y] = false;
			steps.RemoveAt(i);
			stepCount--;
		}
	}
	
	/// <summary>
	/// Takes all the steps in the path and adds their corrosponding cells to the permanent map that was decided on at construction.
	/// </summary>
	public void MakePermanent()
	{
		foreach (RandomWalkStep step in steps)
		{
			// Adds to the shared permanent map, so later paths built on it avoid these cells.
			permanentMap.Cell[step.x, step.y] = true;
		}
	}

	/// <summary>
	/// Finds a path intersection between two provided paths.
	/// </summary>
	/// <returns>
	/// True if there is an intersection, false if there is not.
	/// </returns>
	/// <param name='pathOne'>
	/// Path one.
	/// </param>
	/// <param name='pathTwo'>
	/// Path two.
	/// </param>
	/// <param name='intersectX'>
	/// The x position of the cell this path corrosponds to where there is an intersection.
	/// </param>
	/// <param name='intersectY'>
	/// The y position of the cell this path corrosponds to where there is an intersection.
	/// </param>
	public static bool FindPathIntersect (RandomWalkPath pathOne, RandomWalkPath pathTwo, ref int intersectX, ref int intersectY)
	{
		List<RandomWalkStep> pathOneSteps = pathOne.Steps;
		List<RandomWalkStep> pathTwoSteps = pathTwo.Steps;
		
		// Returns the first match in pathOne's order; the ref values are left unchanged when there
		// is none.
		foreach (RandomWalkStep oneStep in pathOneSteps)
		{
			foreach (RandomWalkStep twoStep in pathTwoSteps)
			{
				if (oneStep.x == twoStep.x && oneStep.y == twoStep.y)
				{
					intersectX = oneStep.x;
					intersectY = oneStep.y;
					return true;
				}
			}
		}
		return false;
	}
}
