/*
 * Holds inspector settings for a random walk on a cell grid and scores candidate steps. StepWeight
 * runs StepPasses against both maps of the current step; a candidate failing either map gets
 * weight 0, otherwise 1 plus any bonuses.
 */
using UnityEngine;

public class RandomWalkSettings : MonoBehaviour
{
	public int mapWidth = 20;
	public int mapHeight = 20;
	public int startX = 10;
	public int startY = 10;
	
	public bool useBlockLimits = false;
	public CellBlock cellBlockLimits;

	public float sameDirectionBonus = 1;
	public bool avoidIntersections = true;
	
	public int stepNumberLimit = -1;
	public bool disallowRepeatedCells = true;
	
	public bool useTargetLocation = false;
	public int targetLocationX = 0;
	public int targetLocationY = 0;
	public float targetDirectionBonus = 5;
	
	/// <summary>
	/// Each flag switches off its clause, so with all flags false only the map bounds are checked.
	/// </summary>
	public bool StepPasses (int newX, int newY, int lastX, int lastY, CellMap map)
	{
		return 	map.IsValidCell(newX, newY) &&
				!(disallowRepeatedCells && map.Cell[newX, newY]) &&
				!(avoidIntersections && map.AnyTouchingCellsTrue(newX, newY, lastX, lastY)) &&
				!(useBlockLimits && !cellBlockLimits.Contains(newX, newY));
	}
		
	/// <summary>
	/// For example, with the target at (10,20) and the walk at (10,10), continuing up to (10,11)
	/// scores 1 + 1 + 5 = 7 with the defaults. Moving down gets no target bonus, because its dot
	/// product is -1.
	/// </summary>
	public float StepWeight (RandomWalkStep current, RandomWalkStep next)
	{
		float weight = 0;
	
		if (StepPasses(next.x, next.y, current.x, current.y, current.permanentMap) &&
			StepPasses(next.x, next.y, current.x, current.y, current.temporaryMap))
		{
			weight = 1;
			
			// Bonus if this is the same direction we are already going in
			if (current.direction == next.direction)
			{
				weight += sameDirectionBonus;
			}
			
			// Bonus if this direction aligns with the direction towards the target
			if (useTargetLocation)
			{
				Vector2 currentToTarget = new Vector2(targetLocationX, targetLocationY) -
											new Vector2(current.x, current.y);
				currentToTarget.Normalize();
				
				Vector2 currentToStep = new Vector2(next.x, next.y) - new Vector2(current.x, current.y);
				
				float dotProduct = Vector2.Dot(currentToTarget, currentToStep);
				
				if (dotProduct > 0)
				{
					weight += dotProduct * targetDirectionBonus;
				}
			}
		}
		
		return weight;
	}
}
