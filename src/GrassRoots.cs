/*
 * Places grass tuft prefabs along the curved surface edge of one world cell and slides them out or
 * in to show nutrition or moisture. Init takes the cell's start and end angles and samples the
 * surface there, then InsertGrass splits the arc recursively, using a finer prefab level where the
 * surface bends, until each piece is straight or short enough to get one tuft. Each tuft's resting
 * position and outward axis are stored, and Animate and InstantUpdate move every tuft along its
 * axis by a length lerped between the zero and one offsets. Init has to run first, since the other
 * methods rely on its lists and cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrassRoots : MonoBehaviour {
	
	/// <summary>
	/// A dot product at or above this counts as a straight stretch of surface.
	/// </summary>
	private const float SURFACE_CONTINUTY_THRESHOLD = 0.995f;
	private const float CELL_SIZE_GRASS_TOLERANCE = 1f;
	public GameObject[] grassTuffPrefabs;
	public float lengthOffsetOne = -0.1f;
	public float lengthOffsetZero = -1.5f;
	public WorldCell myCell;
	public float lengthOffsetCurrent, lengthOffsetTarget;
	/// <summary>
	/// Set by Init, not by Awake or Start.
	/// </summary>
	public Transform MyTransform;
	public List<GrassTuff> grassTuffs = new List<GrassTuff> ();
	public List<Vector3> grassCentralPositions = new List<Vector3> ();
	public List<Vector3> grassOffsetAxes = new List<Vector3> ();
	
	public void Init (WorldCell cell) {
		MyTransform = transform;
		myCell = cell;
		MyTransform.position = myCell.MyTransform.position;
		MyTransform.rotation = myCell.CellToWorldRotation;
		
		MyTransform.parent = myCell.MyTransform;
		
		float angle1 = myCell.GetStartAngle ();
		Vector3 v = Quaternion.AngleAxis (angle1, Vector3.forward) * Vector3.up;
		// Surface points come back local to the world instance, which is why its position is added
		// when a tuft is placed.
		Vector3 samplePt1 = myCell.MyWorldInstance.SampleSurfacePointLocal (v);
		
		float angle2 = myCell.GetEndAngle ();
		v = Quaternion.AngleAxis (angle2, Vector3.forward) * Vector3.up;
		Vector3 samplePt2 = myCell.MyWorldInstance.SampleSurfacePointLocal (v);
		
		// Level -1 forces at least one split before any tuft is placed.
		InsertGrass (angle1, angle2, samplePt1, samplePt2, -1);
	}
	
	private void InsertGrass (float angle1, float angle2, Vector3 samplePt1, Vector3 samplePt2, int level) {
		float intermediateAngle = Mathf.LerpAngle (angle1, angle2, 0.5f);
		Vector3 v = Quaternion.AngleAxis (intermediateAngle, Vector3.forward) * Vector3.up;
		Vector3 samplePt3 = myCell.MyWorldInstance.SampleSurfacePointLocal (v);
		// Dot of the two half-chord directions: 1 when the midpoint is on the straight line, lower
		// as the surface bends.
		float linearity = Vector3.Dot ((samplePt3 - samplePt1).normalized, (samplePt2 - samplePt3).normalized);
		// The chord length stands in for the arc length.
		float maxArcLength = (samplePt2 - samplePt1).magnitude;
		// A bend moves to the next prefab level, for as long as finer prefabs exist.
		if (level < 0 || (level < grassTuffPrefabs.Length - 1 && linearity < SURFACE_CONTINUTY_THRESHOLD)) {
			InsertGrass (angle1, intermediateAngle, samplePt1, samplePt3, level+1);
			InsertGrass (intermediateAngle, angle2, samplePt3, samplePt2, level+1);
		} 
		else if (level < grassTuffPrefabs.Length - 1 && maxArcLength > (6f/(float)(level+2))) {
			InsertGrass (angle1, intermediateAngle, samplePt1, samplePt3, level);
			InsertGrass (intermediateAngle, angle2, samplePt3, samplePt2, level);
		}
		else {
			// The prefab index is the depth level reached, so it stays below the array length.
			GrassTuff g = ((GameObject)Instantiate (grassTuffPrefabs [level])).GetComponent<GrassTuff> ();
			g.Init ();
			grassTuffs.Add (g);
			g.MyTransform.parent = MyTransform;
			// The tuft goes at the arc midpoint in world space, pushed 95 units back along z.
			g.MyTransform.position = samplePt3 + Vector3.back*95 + myCell.MyWorldInstance.transform.position;
			
			Vector3 offsetDirection = samplePt2 - samplePt1;
			float angle = Vector3.Angle (Vector3.left, offsetDirection);
			// Vector3.Angle is unsigned, so the chord's y sign decides the turn direction and the
			// tuft stands across the surface.
			angle *= -Mathf.Sign (offsetDirection.y);
			g.MyTransform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
			
			// The resting position and up axis are kept so later offsets are always measured from
			// the unmoved tuft.
			grassCentralPositions.Add (g.MyTransform.position);
			grassOffsetAxes.Add ((g.MyTransform.rotation)*Vector3.up);
		}
	}
	
	public void Animate (float animatedNutrition) {
		// With the defaults, nutrition 0.5 gives an offset of -0.8, halfway between -1.5 and -0.1.
		lengthOffsetCurrent = Mathf.Lerp (lengthOffsetZero, lengthOffsetOne, animatedNutrition);
		for (int i = 0; i < grassTuffs.Count; i++) {
			grassTuffs[i].MyTransform.position = grassOffsetAxes[i]*lengthOffsetCurrent + grassCentralPositions[i];
		}
	}
	
	public void InstantUpdate () {
		// Takes the target from the cell's current moisture and jumps straight to it, without
		// animating.
		lengthOffsetTarget = Mathf.Lerp (lengthOffsetZero, lengthOffsetOne, myCell.MyWorldInstance.MyWorldStatus.CellStatus [myCell.CellIndex].Moisture);
		lengthOffsetCurrent = lengthOffsetTarget;
		for (int i = 0; i < grassTuffs.Count; i++) {
			grassTuffs[i].MyTransform.position = grassOffsetAxes[i]*lengthOffsetCurrent + grassCentralPositions[i];
		}
	}
}
