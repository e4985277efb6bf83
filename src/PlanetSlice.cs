/*
 * Builds a curved strip of planet surface as a sliceSteps by depthSteps grid of directions, swept
 * by angle about the slice axis and by angle about a depth axis perpendicular to it and the
 * reference vector. Each direction is sampled on the planet surface, then scaled by depth so the
 * edges can sink or rise, and the grid is stitched into two triangles per cell.
 */
using UnityEngine;

public class PlanetSlice : MeshSource
{
	private Vector3[] verts;
	private Vector2[] UVs;
	private Vector3[] norms;
	private int[] tris;
	
	private int divisions;
	
	public PlanetSlice(PlanetInstance planetInstance, 
	                   Vector3 sliceAxis, Vector3 referenceVector,
	                   float fromAngleSlice, float toAngleSlice, 
	                   float fromAngleDepth, float toAngleDepth,
	                   int sliceSteps, int depthSteps, float scalePerNegDepth, float scalePerPosDepth)
	{
		sliceAxis = sliceAxis.normalized;
		// Both step counts must be at least 2, since the lerp fractions divide by steps - 1.
		int arraySize = depthSteps*sliceSteps;
		verts = new Vector3[arraySize];
		norms = new Vector3[arraySize];
		UVs = new Vector2[arraySize];
		tris = new int[(depthSteps-1)*(sliceSteps-1)*2*3];
		
		Vector3 depthAxis = Vector3.Cross(sliceAxis, referenceVector);
		for(int i = 0; i < sliceSteps; i++)
		{
			for(int j = 0; j < depthSteps; j++)
			{
				// Depth varies fastest, so index = i * depthSteps + j.
				int index = i*depthSteps + j;
				float currentAngleSlice = Mathf.LerpAngle(fromAngleSlice, toAngleSlice, (float)i/(float)(sliceSteps-1));
				float currentAngleDepth = Mathf.LerpAngle(fromAngleDepth, toAngleDepth, (float)j/(float)(depthSteps-1));
				Vector3 point =  (Quaternion.AngleAxis(currentAngleSlice, sliceAxis) * 
				                 	Quaternion.AngleAxis(currentAngleDepth, depthAxis) * referenceVector);
				verts[index] = planetInstance.SampleSurfacePointLocal(point);
				if(currentAngleDepth < 0)
				{
					// Negative depth angles scale the radius toward scalePerNegDepth as they
					// approach fromAngleDepth: from -10, scale 0.5 and angle -5 give Lerp(1, 0.5,
					// 0.5) = 0.75.
					verts[index] = verts[index].normalized * verts[index].magnitude * Mathf.Lerp(1f, scalePerNegDepth, Mathf.Abs(currentAngleDepth / fromAngleDepth));
				}
				if(currentAngleDepth > 0)
				{
					verts[index] = verts[index].normalized * verts[index].magnitude * Mathf.Lerp(1f, scalePerPosDepth, Mathf.Abs(currentAngleDepth / toAngleDepth));
				}
				// The normal is sampled at the scaled vertex, whose direction matches the unscaled
				// one.
				norms[index] = planetInstance.SampleNormalForLocalPoint(verts[index], 0.3f);
				UVs[index] = new Vector2();
			}
		}

		//triangle order
		int arrayIndex = 0;
		int i1, i2, i3;
		// Each cell (i, j) yields triangles (i,j)-(i,j+1)-(i+1,j) and (i+1,j)-(i,j+1)-(i+1,j+1),
		// six indices per cell.
		for(int i = 0; i < sliceSteps - 1; i++)
		{
			for(int j = 0; j < depthSteps - 1; j++)
			{
				i1 = i*depthSteps + j;
				i2 = i*depthSteps + j+1;
				i3 = (i+1)*depthSteps + j;
				tris[arrayIndex + 0] = i1;
				tris[arrayIndex + 1] = i2;
				tris[arrayIndex + 2] = i3;
				
				//similar triangle
				i1 = i3;
				i3 = (i+1)*depthSteps + j + 1;
				tris[arrayIndex + 3] = i1;
				tris[arrayIndex + 4] = i2;
				tris[arrayIndex + 5] = i3;
				
				arrayIndex += 6;
			}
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
