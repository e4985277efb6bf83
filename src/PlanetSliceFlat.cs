using UnityEngine;

/// <summary>
/// A wedge with thickness depth along sliceAxis. Vertices 0 and 1 are the front and back centres;
/// each step adds a front and back surface pair.
/// </summary>
public class PlanetSliceFlat : MeshSource
{
	private Vector3[] verts;
	private Vector2[] UVs;
	private Vector3[] norms;
	private int[] tris;
	
	private int divisions;
	
	public PlanetSliceFlat(PlanetInstance planetInstance, 
	                   Vector3 sliceAxis, Vector3 referenceVector,
	                   float fromAngleSlice, float toAngleSlice, 
	                   float depth, int sliceSteps)
	{
		sliceAxis = sliceAxis.normalized;
		// For example, 8 steps give 2*8 + 2 = 18 vertices.
		int numberOfSteps = 2*sliceSteps + 2;
		int numberOfTris = 2*2*sliceSteps;
		verts = new Vector3[numberOfSteps];
		norms = new Vector3[numberOfSteps];
		UVs = new Vector2[numberOfSteps];
		tris = new int[numberOfTris*3];
		
		//first two should be the 'to' and 'from' points
		float depthC = depth * 0.5f;
		verts[0] = -sliceAxis.normalized * depthC;
		verts[1] = sliceAxis.normalized * depthC;
		norms[0] = -sliceAxis.normalized;
		norms[1] = sliceAxis.normalized;
		UVs[0] = Vector2.zero;
		UVs[1] = Vector2.zero;
		
		//fill the middle
		for(int i=0; i<sliceSteps; i++)
		{
			// sliceSteps must be at least 2. The first and last steps land exactly on the from and
			// to angles, so neighbouring slices share edge positions.
			float percentAlongSlice = (float)i/(float)(sliceSteps-1);
			float currentAngleSlice = Mathf.LerpAngle(fromAngleSlice, toAngleSlice, percentAlongSlice);
			
			//get position on planet.
			Vector3 point = (Quaternion.AngleAxis(currentAngleSlice, sliceAxis)*referenceVector);
			Vector3 posOnPlanet = planetInstance.SampleSurfacePointLocal(point);
			
			//attach to plane to give vert position
			int indexOffset = i*2 + 2;
			// Step i uses vertex 2i+2 on the front plane (-depth/2) and 2i+3 on the back plane.
			verts[indexOffset] = posOnPlanet + verts[0];
			verts[indexOffset + 1] = posOnPlanet + verts[1];
			
			//get normal for the plane via normal of planet
			norms[indexOffset] = planetInstance.SampleNormalForLocalPoint(point, 0.3f);
			//flatten normal along slice axis to be perpendicular to the plane. (only for vertices we care about).
			norms[indexOffset] = (norms[indexOffset] - Vector3.Project(norms[indexOffset], sliceAxis)).normalized;
			
			// Removing the axis component leaves the normal perpendicular to the axis, matching
			// walls that run parallel to it.
			norms[indexOffset + 1] = norms[indexOffset];
			for(int j = 0; j < 2; j++)
			{
				UVs[indexOffset + j] = new Vector2(percentAlongSlice, 1f);
			}
		}
		
		//sort out triangles
		for(int i=0; i<sliceSteps-1; i++)
		{
			//we need the indices of the verts
			int cWall0 = (i+1)*2 + 0;
			// cWall0/1 are the front and back vertices of step i+1's... rather, of this step, and
			// cWall2/3 those of the next step.
			int cWall1 = cWall0 + 1;
			int cWall2 = cWall1 + 1;
			int cWall3 = cWall2 + 1;
			// The front fan (0, cWall2, cWall0) and back fan (1, cWall1, cWall3) wind in opposite
			// orders, so the two caps face away from each other.
			int indexOffset = i * 4 * 3;
			
			//we know the vert indices that we need to get triangles,
			//so we can hard code them
			//top
			tris[indexOffset + 0] = 0;
			tris[indexOffset + 1] = cWall2;
			tris[indexOffset + 2] = cWall0;
			//walls
			tris[indexOffset + 3] = cWall0;
			tris[indexOffset + 4] = cWall2;
			tris[indexOffset + 5] = cWall1;
			
			tris[indexOffset + 6] = cWall1;
			tris[indexOffset + 7] = cWall2;
			tris[indexOffset + 8] = cWall3;
			//bottom
			tris[indexOffset + 9] = 1;
			tris[indexOffset + 10] = cWall1;
			tris[indexOffset + 11] = cWall3;
		}
	}
	
	#region Overrides
	public override Vector3[] GetVerticies()
	{
		return verts;
	}
	public override int[] GetTriangles()
	{
		return tris;
	}
	public override Vector2[] GetUVs()
	{
		return UVs;
	}
	public override Vector2[] GetUVs2()
	{
		return UVs;
	}
	public override Vector3[] GetNorms()
	{
		return norms;
	}
	
	public override void DrawGizmos()
	{}
	#endregion
}
