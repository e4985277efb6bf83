/*
 * Per-branch arrays of bud positions and thicknesses, plus a root flag.
 */
using UnityEngine;

public struct PlantBranch
{
	public Vector3[] BudPositions
	{
		get; set;
	}
	public float[] BudThickness
	{
		get; set;
	}
	public bool IsRoot
	{
		get; set;
	}
}
