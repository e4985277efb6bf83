/*
 * Builds a collision strip for one planet cell from a traced surface. Each surface sample becomes
 * two vertices, pushed half the slice depth to either side along the slice axis. Each pair of
 * neighbouring samples is joined by two triangles, giving a ribbon that follows the surface. The
 * getters hand the arrays to WorldCellGeom, which copies them into a MeshFilter.
 */
using UnityEngine;

public class WorldCellCollision : MeshSource
{
  Vector3[] verts;
  Vector2[] UVs;
  Vector2[] UVs2;
  Vector3[] norms;
  int[] tris;
  int divisions;
  
//   0    2    4    6    8    10   12    // verts
//  0  1  2  3  4  5  6  7  8  9  10 11   // step numbers

  public WorldCellCollision(Vector3 centre, int numStepsThisSlice, Vector3 sliceAxis, float depth, Vector3[] vertsOuter, Vector3[] normsOuter)
  {
    // Two vertices per step, so 4 steps give 8 vertices.
    int numVerts = 2 * numStepsThisSlice;
      
    // Two triangles for each gap between steps, so 4 steps give 3 gaps, 6 triangles and 18
    // indices.
    int numTris = 2 * (numStepsThisSlice - 1);
      
    verts = new Vector3[numVerts];
    norms = new Vector3[numVerts];
    UVs = new Vector2[numVerts];
    UVs2 = new Vector2[numVerts];
    tris = new int[numTris * 3];
    
    float halfWidth = depth * 0.5f;
    // This points along the negative slice axis. With depth 10 and a forward axis it is (0,0,-5),
    // so the pair of vertices sits at z = -5 and z = +5.
    Vector3 halfDepth = sliceAxis.normalized * -halfWidth;
    
    // walk the planet
    for (int step = 0; step < numStepsThisSlice; step++)
    {
      int ind = step * 2;
        
      // Subtracting centre makes the vertices relative to the cell object's position. Even indices
      // lie on the -halfDepth side and odd indices on the opposite side.
      verts[ind] = vertsOuter[step] + halfDepth - centre;
      verts[ind+1] = vertsOuter[step] - halfDepth - centre;
      
      norms[ind] = normsOuter[step];
      norms[ind + 1] = normsOuter[step];
    }
    
    for (int step = 0; step < numStepsThisSlice - 1; step++)
    {
      int thisInd = step * 2;
      int nextStepSameSideIndex = thisInd + 1;
      int nextRightIndex = nextStepSameSideIndex + 1;
      int nextLeftIndex = nextRightIndex + 1;
      
      // Six indices per gap. For step 0 the triangles are (0,2,1) and (1,2,3), which together
      // cover the quad between the first two sample pairs.
      int triInd = step * 3 * 2;
      
      tris[triInd] = thisInd;
      tris[triInd + 1] = nextRightIndex;
      tris[triInd + 2] = nextStepSameSideIndex;
      
      tris[triInd + 3] = nextStepSameSideIndex;
      tris[triInd + 4] = nextRightIndex;
      tris[triInd + 5] = nextLeftIndex;
    }
  }
    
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
  {
  }
}
