/*
 * Builds the visible mesh for one planet cell, lying in a single plane offset by half the slice
 * depth. Vertex 0 sits at the origin of the traced coordinates. Each step adds an inner and an
 * outer vertex taken from the two traces, and each gap between steps adds three triangles: one fan
 * triangle from vertex 0 to the inner trace, and two that fill the topsoil band. The second UV set
 * carries wetness in x, while UpdateMoisture rewrites y with the moisture values.
 */
using UnityEngine;

public class WorldCellRenderer : MeshSource
{
  Vector3[] verts;
  Vector2[] UVs;
  Vector2[] UVs2;
  Vector3[] norms;
  int[] tris;
  int divisions;
  int numStepsThisSlice;
  
//   0    2    4    6    8    10   12    // verts
//  0  1  2  3  4  5  6  7  8  9  10 11   // step numbers
  
  public WorldCellRenderer(Vector3 centre, int numStepsThisSlice, Vector3 sliceAxis, float depth, Vector3[] vertsOuter, Vector3[] vertsInner, Vector3[] normsOuter, Vector2[] UVsOuter, Vector2[] UVsInner, float[] underwaterness)
  {
    this.numStepsThisSlice = numStepsThisSlice;
    // One centre vertex plus an inner and outer pair per step, so 69 steps give 139 vertices.
    int numVerts = 2 * numStepsThisSlice + 1;
      
    // Three triangles per gap (one fan triangle plus a two-triangle band), so 9 indices per gap.
    int numTris = 3 * (numStepsThisSlice - 1);
      
    verts = new Vector3[numVerts];
    norms = new Vector3[numVerts];
    UVs = new Vector2[numVerts];
    UVs2 = new Vector2[numVerts];
    tris = new int[numTris * 3];
    
    float halfWidth = depth * 0.5f;
    Vector3 halfDepth = sliceAxis.normalized * -halfWidth;
    
    // A traced point at the origin would map here too, so vertex 0 is the common apex of the fan.
    verts[0] = halfDepth - centre;
    norms[0] = verts[0].normalized;
    UVs[0] = Vector2.zero;
    UVs2[0] = Vector2.zero;
    
    // walk the planet
    for (int step = 0; step < numStepsThisSlice; step++)
    {
      int ind = step * 2 + 1;
        
      verts[ind] = vertsInner[step] + halfDepth - centre;
      verts[ind+1] = vertsOuter[step] + halfDepth - centre;
      
      // Every vertex copies vertex 0's normal rather than the traced surface normal.
      norms[ind] = norms[0];
      norms[ind + 1] = norms[0];
      
      UVs[ind] = UVsInner[step];
      UVs[ind + 1] = UVsOuter[step];
      
      // V starts at 0.1 on the inner edge and 1 on the outer edge, until UpdateMoisture replaces
      // both.
      UVs2[ind] = new Vector2(underwaterness[step], 0.1f);
      UVs2[ind + 1] = new Vector2(underwaterness[step], 1);
    }
    
    for (int step = 0; step < numStepsThisSlice - 1; step++)
    {
      // For step 0 the indices are inner 1, outer 2, next inner 3, next outer 4, giving triangles
      // (0,3,1), (1,3,2) and (2,3,4).
      int thisInner = 1 + step * 2;
      int thisOuter = thisInner + 1;
      int nextInner = thisOuter + 1;
      int nextOuter = nextInner + 1;
      
      int triInd = step * 3 * 3;
      
      tris[triInd] = 0;
      tris[triInd + 1] = nextInner;
      tris[triInd + 2] = thisInner;
      
      tris[triInd + 3] = thisInner;
      tris[triInd + 4] = nextInner;
      tris[triInd + 5] = thisOuter;
      
      tris[triInd + 6] = thisOuter;
      tris[triInd + 7] = nextInner;
      tris[triInd + 8] = nextOuter;
    }
  }

  /// <summary>
  /// Keeps the wetness x and sets y to the rating for the step, for both vertices of the pair.
  /// moistureRatings needs at least numStepsThisSlice entries.
  /// </summary>
  public void UpdateMoisture(float[] moistureRatings)
  {
    for (int i=0; i < numStepsThisSlice; i++)
    {
      int ind = i * 2 + 1;
      float rating = moistureRatings[i];

      UVs2[ind] = new Vector2(UVs2[ind].x, rating); 
      UVs2[ind+1] = new Vector2(UVs2[ind+1].x, rating); 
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
