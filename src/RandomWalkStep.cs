using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A struct-esque class that specifies the details for a single step for a random walk.
/// It has a direction (directions relative to maps such that left = -x, right = +x, up = +y, down = -y).
/// It has a well defined position (x, y) inherited from Cell.
/// It also carries a reference to the permanent and temporary maps for the random walk.
/// 
/// Two constructors are provided with differing carries of map references and directions.
/// RandomWalkStep(direction, x, y, permanentMap, temporaryMap) is used when the concerned random walk has been given a temporary map (this occurs in the RandomWalkPath).
/// RandomWalkStep(direction, x, y, permanentMap) is used when the permanentMap is still a placeholder as to whether to allow intersections (used in RandomWalkGenerator).
/// </summary>
public class RandomWalkStep : Cell
{
	public RandomWalkStep previousStep;
	public RandomWalkStep nextStep;
	public RandomWalkDirection direction;
	public CellMap permanentMap;
	public CellMap temporaryMap;

	/// <summary>
	/// Fills in the temporary map after the base constructor runs.
	/// </summary>
	public RandomWalkStep(RandomWalkDirection direction, int x, int y, CellMap permanentMap, CellMap temporaryMap) : this(direction, x, y, permanentMap)
	{
		SetTemporaryMap(temporaryMap);
	}

	public RandomWalkStep (RandomWalkDirection direction, int x, int y, CellMap permanentMap) : base(x, y)
	{
		this.direction = direction;
		this.permanentMap = permanentMap;
	}
	
	/// <summary>
	/// Expects to be set after constructor by RandomWalkPath once the temporary map has been given. IMPORTANT!
	/// </summary>
	public void SetTemporaryMap(CellMap temporaryMap)
	{
		// Must be called before NextStep, which writes to temporaryMap.
		this.temporaryMap = temporaryMap;
	}
	
	public bool NextStep (ref RandomWalkStep nextPickedStep, RandomWalkSettings settings)
	{
		// One weight per direction, in the index order of PossibleNextSteps: left, right, up,
		// down.
		float[] weights = new float[4];
		
		Dictionary<int, RandomWalkStep> possibleNextSteps = PossibleNextSteps();
		
		for (int i = 0; i < possibleNextSteps.Count; i++)
		{
			weights[i] = settings.StepWeight(this, possibleNextSteps[i]);
		}
		
		int chosenStep = -1;
		
		// Presumably fails when every weight is 0, leaving the path unchanged.
		if (GenerationHelper.WeightedChoice(weights, out chosenStep))
		{
			nextPickedStep = possibleNextSteps[chosenStep];
			// The chosen cell is marked at once so later steps see it as used.
			temporaryMap.Cell[nextPickedStep.x, nextPickedStep.y] = true;
			nextStep = nextPickedStep;
			// Links both ways so the chain can be walked forward and back.
			nextStep.previousStep = this;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Takes this step and creates the next step provided that there are no intersections with the permanent map where the random walk is concerned.
	/// The random walk will select its next step based not on chance but a bias if it has chosen the same direction it had been taking before (provided that this direction is among the choice set).
	/// If there are two equally likely choices, this function will choose one at random (50:50).
	/// </summary>
	/// <returns>
	/// True if there is a valid next step to take which was then taken. False otherwise.
	/// </returns>
	public bool NextStep (ref RandomWalkStep nextPickedStep, float sameDirectionBonus, CellBlock limits)
	{
		return NextStep(ref nextPickedStep, sameDirectionBonus, limits, true);
	}
		
	/// <summary>
	/// Takes this step and creates the next step provided that there are no intersections with the permanent map where the random walk is concerned.
	/// The random walk will select its next step based not on chance but a bias if it has chosen the same direction it had been taking before (provided that this direction is among the choice set).
	/// If there are two equally likely choices, this function will choose one at random (50:50).
	/// </summary>
	/// <returns>
	/// True if there is a valid next step to take which was then taken. False otherwise.
	/// </returns>
	public bool NextStep (ref RandomWalkStep nextPickedStep, float sameDirectionBonus, CellBlock limits, bool avoidIntersections)
	{
		float[] weights = new float[4];
	
		Dictionary<int, RandomWalkStep> possibleNextSteps = PossibleNextSteps();
		
		for (int i = 0; i < possibleNextSteps.Count; i ++)
		{
			// Failed or out-of-limits candidates keep weight 0 and cannot be chosen.
			if (!NextStepFails(possibleNextSteps[i].x, possibleNextSteps[i].y, avoidIntersections))
			{
				if (limits.Contains(possibleNextSteps[i].x, possibleNextSteps[i].y))
				{
					weights[i] = 1;
					
					if (direction == possibleNextSteps[i].direction)
					{
						weights[i] += sameDirectionBonus;
					}
				}
			}
		}
		
		int chosenStep = -1;
		
		if (GenerationHelper.WeightedChoice(weights, out chosenStep))
		{
			nextPickedStep = possibleNextSteps[chosenStep];
			temporaryMap.Cell[nextPickedStep.x, nextPickedStep.y] = true;
			nextStep = nextPickedStep;
			nextStep.previousStep = this;
			return true;
		}
		
		return false;
	}
	
	private Dictionary<int, RandomWalkStep> PossibleNextSteps ()
	{
		Dictionary<int, RandomWalkStep> steps = new Dictionary<int, RandomWalkStep>();
		
		// Candidates may lie off the map; callers must check IsValidCell before indexing.
		RandomWalkStep left = new RandomWalkStep(RandomWalkDirection.Left, x - 1, y, permanentMap, temporaryMap);
		RandomWalkStep right = new RandomWalkStep(RandomWalkDirection.Right, x + 1, y, permanentMap, temporaryMap);
		RandomWalkStep up = new RandomWalkStep(RandomWalkDirection.Up, x, y + 1, permanentMap, temporaryMap);
		RandomWalkStep down = new RandomWalkStep(RandomWalkDirection.Down, x, y - 1, permanentMap, temporaryMap);
		
		steps.Add(0, left);
		steps.Add(1, right);
		steps.Add(2, up);
		steps.Add(3, down);
		
		return steps;
	}

	private bool NextStepFails (int newX, int newY, bool avoidIntersections)
	{
		// Bounds are checked first so the map lookups after it stay in range.
		return 	!permanentMap.IsValidCell(newX, newY) ||
				permanentMap.Cell[newX, newY] ||
				temporaryMap.Cell[newX, newY] ||
				(avoidIntersections && permanentMap.AnyTouchingCellsTrue(newX, newY, x, y)) ||
				(avoidIntersections && temporaryMap.AnyTouchingCellsTrue(newX, newY, x, y));
	}
}
