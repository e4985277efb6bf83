/*
 * Common contract through which the mesh builders hand their arrays and gizmo drawing to
 * generators.
 */
using UnityEngine;

abstract public class MeshSource
{
	public abstract Vector3[] GetVerticies();
	public abstract int[] GetTriangles();
	public abstract Vector2[] GetUVs();
	public abstract Vector2[] GetUVs2();
	public abstract Vector3[] GetNorms();
	public abstract void DrawGizmos();
}
