/*
 * Builds the render mesh for one wedge of a planet cross-section from precomputed outer and inner
 * rim data. One vertex sits at the face centre, shifted half the depth toward -sliceAxis; each
 * step then adds an inner vertex, two outer vertices sharing one position and an outer vertex on
 * the far side of the depth. Triangles fan from the centre over the front face and close the outer
 * wall, and the second UV channel carries a grass weight built from flatness and wetness.
 */
using UnityEngine;

public class PlanetSliceShuStyleRend : MeshSource
{
    private Vector3[] verts;
	private Vector2[] UVs;
    private Vector2[] UVs2;
	private Vector3[] norms;
	private int[] tris;
	
	private int divisions;
	
    public PlanetSliceShuStyleRend(int stepStart, int numStepsThisSlice, int totalSteps, Vector3 sliceAxis, float depth, Vector3[] vertsOuter, Vector3[] vertsInner, Vector3[] normsOuter, Vector2[] UVsOuter, Vector2[] UVsInner, float[] flattnessRating, float[] waternessRating)
	{
		// One centre vertex plus four per step, and five triangles joining each step to the next:
		// three on the front face and two on the outer wall.
		int numberOfSteps = 4*numStepsThisSlice + 1;
		int numberOfTris = 5*(numStepsThisSlice-1);
		verts = new Vector3[numberOfSteps];
		norms = new Vector3[numberOfSteps];
		UVs = new Vector2[numberOfSteps];
		UVs2 = new Vector2[numberOfSteps];
		tris = new int[numberOfTris*3];
		
        //plane center vert. we are off on the object average, so no need to offset.
        float depthC = depth * 0.5f;
        verts[0] = - sliceAxis.normalized * depthC;
        norms[0] = verts[0].normalized;
        UVs[0] = Vector2.zero; //shouldn't be used.
        UVs2[0] = Vector2.zero; //shouldn't be used.
		
		//fill in plane
		for(int i=0; i<numStepsThisSlice; i++)
		{
			int indexOffset = i*4 + 1;
			int j = i + stepStart;
			// Steps wrap once round the shared rim arrays: stepStart 14, totalSteps 16 and i = 3
			// give j = 1.
			if(j >= totalSteps) {
				j -= totalSteps;
			}

			//vertices - one inside, three outside
			verts[indexOffset] = vertsInner[j] + verts[0];
			// These two vertices share a position but get the front-face normal and the rim
			// normal, giving a hard edge between face and wall.
			verts[indexOffset + 1] = vertsOuter[j] + verts[0];
			verts[indexOffset + 2] = vertsOuter[j] + verts[0];
			// Subtracting the offset puts this vertex at +depth/2, the back edge of the outer
			// wall.
			verts[indexOffset + 3] = vertsOuter[j] - verts[0];

			//normals
			norms[indexOffset] = norms[0];
			norms[indexOffset + 1] = norms[0];

			//normals + norm2
			norms[indexOffset + 2] = normsOuter[j];
			norms[indexOffset + 3] = normsOuter[j];


			//UVs
			UVs[indexOffset] = UVsInner[j];
			UVs[indexOffset + 1] = UVsOuter[j];
			UVs[indexOffset + 2] = UVsOuter[j];
			UVs[indexOffset + 3] = new Vector2(UVsOuter[j].x, 1);

            // calulate wall stuff
            float uvGrassRightness = 1f;

            float clampVal = 0.8f; 

            // A flatness of exactly zero gives no grass.
            if (flattnessRating[j] == 0f)
            {
                uvGrassRightness = 0f;
            }
            else
            {
                // Wetness reduces grass, and anything past 0.8 counts as full: flatness 0.6 and
                // wetness 0.25 give 0.45 / 0.8 = 0.5625.
                uvGrassRightness = Mathf.Clamp(flattnessRating[j] * (1 - waternessRating[j]), 0, clampVal) / clampVal;
            }

			//UVs2
            UVs2[indexOffset] = new Vector2(0, uvGrassRightness);
            UVs2[indexOffset + 1] = new Vector2(1, uvGrassRightness);
            UVs2[indexOffset + 2] = new Vector2(1, uvGrassRightness);
            UVs2[indexOffset + 3] = new Vector2(1, uvGrassRightness);
		}
		
		//sort out triangles
		for(int i=0; i<numStepsThisSlice-1; i++)
		{
			//we need the indices of the verts
			int cWall0 = 1 + i*4;
			int cWall1 = cWall0 + 1;
			int cWall2 = cWall1 + 1;
			int cWall3 = cWall2 + 1;
			int cWall4 = cWall3 + 1;
			int cWall5 = cWall4 + 1;
			int cWall6 = cWall5 + 1;
			int cWall7 = cWall6 + 1;
			int indexOffset = i * 5 * 3;
			
			//we know the vert indices that we need to get triangles,
			//so we can hard code them
			//centre
			tris[indexOffset + 0] = 0;
			// Step i uses vertices cWall0 to cWall3 and step i+1 uses cWall4 to cWall7.
			tris[indexOffset + 1] = cWall4;
			tris[indexOffset + 2] = cWall0;
			//plane
			tris[indexOffset + 3] = cWall0;
			tris[indexOffset + 4] = cWall4;
			tris[indexOffset + 5] = cWall1;
			tris[indexOffset + 6] = cWall1;
			tris[indexOffset + 7] = cWall4;
			tris[indexOffset + 8] = cWall5;
			//outer wall
			tris[indexOffset + 9] = cWall2;
			tris[indexOffset + 10] = cWall6;
			tris[indexOffset + 11] = cWall3;
			tris[indexOffset + 12] = cWall3;
			tris[indexOffset + 13] = cWall6;
			tris[indexOffset + 14] = cWall7;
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
		return UVs2;
	}
	public override Vector3[] GetNorms()
	{
		return norms;
	}
	
	public override void DrawGizmos()
	{}
	#endregion
}
