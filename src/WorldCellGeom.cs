/*
 * Generates the geometry for one angular cell of a planet slice. PrepGeomData samples the surface
 * between StartAngle and EndAngle at a fine render resolution and a coarser collision resolution.
 * It also builds a topsoil inner trace, per-step UVs and a wetness ramp blended from the
 * neighbouring cells. MakeMeshes then feeds these arrays to WorldCellRenderer and
 * WorldCellCollision and copies their output into MeshFilters. UpdateMoisture later re-blends
 * neighbour nutrition into the render mesh's second UV set. PrepGeomData must finish before
 * MakeMeshes, and UpdateMoisture does nothing until MakeMeshes has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldCellGeom : MonoBehaviour
{
  float totalAngle;
  float anglePerStepRend;
  float anglePerStepCol;
  /// <summary>
  /// The distance, in surface units, by which ProjectTraceInward moves each point toward the origin
  /// to form the bottom of the topsoil band.
  /// </summary>
  const float TopsoilDepth = 3f;
  /// <summary>
  /// Slope angles in degrees. Up to this value flatness is 1, and it falls linearly to 0 at
  /// topsoilTailEndSlope.
  /// </summary>
  const float topsoilTailStartSlope = 25f;
  const float topsoilTailEndSlope = 45f;
  float[] flattnessRend;
  const float waterShoreDepth = 2f;

  /// <summary>
  /// Arc length between samples. With an arc of 30 units this gives 120 render steps and 40
  /// collision steps.
  /// </summary>
  const float rendererResolution = 0.25f;
  const float collisionResolution = 0.75f;

  float[] moisturePerRenderStep;
  
  /// <summary>
  /// The thickness of the slice along SLICE_AXIS, passed to both mesh builders as their depth.
  /// </summary>
  public const float SLICE_DEPTH = 10;

  public static Vector3 SLICE_AXIS = Vector3.forward;
  public static Vector3 SLICE_REF_VECTOR = Vector3.up;
  
  float[] distanceOuterRend;
  float[] distanceInnerRend;
  
  Vector3[] vertsOuterRend;
  Vector3[] vertsOuterCol;
  Vector3[] vertsInnerRend;
  
//   0    2    4    6    8    10   12    // verts
//  0  1  2  3  4  5  6  7  8  9  10 11   // step numbers
  
  Vector3[] normsCol;
  Vector3[] normsRend;
  
  Vector2[] UVsInnerRend;
  Vector2[] UVsOuterRend;
  
  int stepsRend;
  int stepsCol;
  
  float[] underwaterness;
  
  public WorldCell MyWorldCell { get; set; }
  public float StartAngle { get; set; }
  public float EndAngle { get; set; }
  
  WorldCellRenderer wcRend;
  WorldCellCollision wcCol;
  MeshFilter mfRend;
  MeshFilter mfCol;

  public IEnumerator PrepGeomData ()
  {
    // DeltaAngle returns the signed shortest difference in the range -180 to 180, so a start of
    // 350 and an end of 10 give 20.
    totalAngle = Mathf.DeltaAngle(StartAngle, EndAngle);
    // The arc length of this cell at the base radius. A radius of 50 and 20 degrees give about
    // 17.45, hence 69 render steps and 23 collision steps after truncation.
    float circumference = MyWorldCell.MyWorldInstance.terrainDescription.baseRadius * 2 * Mathf.PI * (totalAngle/360f);
    stepsRend = (int)(circumference / rendererResolution);
    stepsCol = (int)(circumference / collisionResolution);
    moisturePerRenderStep = new float[stepsRend];
    underwaterness = new float[stepsRend];
    
    int indBefore = MyWorldCell.MyWorldInstance.MyWorldStatus.WrapCellIndex(MyWorldCell.CellIndex - 1);
    int indAfter = MyWorldCell.MyWorldInstance.MyWorldStatus.WrapCellIndex(MyWorldCell.CellIndex + 1);
    
    // Each cell counts as 1 if it is wet or under water, otherwise 0.
    float waterBefore = MyWorldCell.MyWorldInstance.MyWorldStatus.CellStatus[indBefore].IsWet || MyWorldCell.MyWorldInstance.MyWorldStatus.CellStatus[indBefore].IsUnderWater ? 1f : 0f;
    float waterHere = MyWorldCell.MyWorldInstance.MyWorldStatus.CellStatus[MyWorldCell.CellIndex].IsWet || MyWorldCell.MyWorldInstance.MyWorldStatus.CellStatus[MyWorldCell.CellIndex].IsUnderWater ? 1f : 0f;
    float waterAfter = MyWorldCell.MyWorldInstance.MyWorldStatus.CellStatus[indAfter].IsWet || MyWorldCell.MyWorldInstance.MyWorldStatus.CellStatus[indAfter].IsUnderWater ? 1f : 0f;
    
    // The edge values are averages with the neighbour, so two adjacent cells reach the same value
    // where they meet.
    waterBefore = (waterBefore + waterHere) * 0.5f;
    waterAfter = (waterAfter+ waterHere) * 0.5f;
    
    // Ramps from the before-edge value to this cell's value over the first half. With 69 steps,
    // indices 0 to 34 cover the first half and 35 to 68 the second.
    for (int i=0; i <= stepsRend/2; i++)
      underwaterness[i] = Mathf.Lerp(waterBefore, waterHere, Mathf.InverseLerp(0, stepsRend/2, i));

    for (int i=stepsRend/2 + 1; i < stepsRend; i++)
      underwaterness[i] = Mathf.Lerp(waterHere, waterAfter, Mathf.InverseLerp(stepsRend/2+1, stepsRend-1, i));
    
    // Dividing by steps minus one puts the last sample exactly on EndAngle, since the first sample
    // sits on StartAngle.
    anglePerStepRend = totalAngle / (stepsRend-1);
    anglePerStepCol = totalAngle / (stepsCol-1);
    
    TracePlanet(stepsRend, anglePerStepRend, out vertsOuterRend, out normsRend);
    TracePlanet(stepsCol, anglePerStepCol, out vertsOuterCol, out normsCol);

    
    // Flatness is sampled at the render resolution, so the array has the same length as the render
    // trace.
    CalcFlatnessValues(stepsRend, anglePerStepRend, out flattnessRend);

    float[] projection = new float[flattnessRend.Length];

    for (int i=0; i < flattnessRend.Length; i++)
    {
      projection[i] = flattnessRend[i];
    }
    
    ProjectTraceInward(vertsOuterRend, projection, out vertsInnerRend);
    
    // Yields here split the work across frames; the caller has to run the coroutine to the end
    // before the data is complete.
    yield return null;

    float[] innerDistances = TallyRealDistances(vertsInnerRend);
    float[] outerDistances = TallyRealDistances(vertsOuterRend);

    UVsInnerRend = new Vector2[innerDistances.Length];
    UVsOuterRend = new Vector2[outerDistances.Length];

    float totalDistInner = 0;
    float totalDistOuter = 0;

    // U advances by one per step, so the texture repeats once per sample. V is 0 along the inner
    // trace and 1 along the outer trace.
    for (int i = 0; i < innerDistances.Length; i++)
    {
      UVsInnerRend[i] = new Vector2(totalDistInner, 0);
      UVsOuterRend[i] = new Vector2(totalDistOuter, 1);

      totalDistInner += 1;
      totalDistOuter += 1;
    }

    yield return null;
  }

  void TracePlanet (int steps, float anglePerStep, out Vector3[] surfaceVerts, out Vector3[] surfaceNorms)
  {
    surfaceVerts = new Vector3[steps];
    surfaceNorms = new Vector3[steps];

    for (int thisStep = 0; thisStep < steps; thisStep++)
    {
      // Rotates the up reference around the slice axis to the angle of this step, then asks the
      // world for the surface point in that direction.
      Vector3 localPointOnPlanet = Quaternion.AngleAxis(anglePerStep * thisStep + StartAngle, SLICE_AXIS) * SLICE_REF_VECTOR;
      Vector3 sampledSurface = MyWorldCell.MyWorldInstance.SampleSurfacePointLocal(localPointOnPlanet);

      surfaceVerts[thisStep] = sampledSurface;
      
      surfaceNorms[thisStep] = MyWorldCell.MyWorldInstance.SampleNormalForLocalPoint(localPointOnPlanet, 0.05f);
      // Zeroing z keeps the normal in the slice's XY plane, and renormalizing restores unit
      // length.
      surfaceNorms[thisStep].z = 0;
      surfaceNorms[thisStep].Normalize();
    }
  }

  void CalcFlatnessValues (int steps, float anglePerStep, out float[] flatness)
  {
    flatness = new float[steps];

    for (int thisStep = 0; thisStep < steps; thisStep++)
    {
      Vector3 localPointOnPlanet = Quaternion.AngleAxis(anglePerStep * (float)thisStep + StartAngle, SLICE_AXIS) * SLICE_REF_VECTOR;
      Vector3 sampledSurface = MyWorldCell.MyWorldInstance.SampleSurfacePointLocal(localPointOnPlanet);

      // Unlike TracePlanet, this passes the sampled surface point rather than the direction, with
      // a 0.005 argument instead of 0.05.
      Vector3 surfaceForScan = MyWorldCell.MyWorldInstance.SampleNormalForLocalPoint(sampledSurface, 0.005f);
      surfaceForScan.z = 0;
      surfaceForScan.Normalize();
      
      // The slope, in degrees, between the radial direction and the surface normal at this point.
      float angleOffSphericalNormal = Vector3.Angle(sampledSurface.normalized, surfaceForScan);
      
      // At 35 degrees, InverseLerp(45, 25, 35) gives 0.5. Above 45 degrees flatness is 0, and at
      // 25 degrees or less it is 1.
      if (angleOffSphericalNormal > topsoilTailEndSlope)
        flatness[thisStep] = 0f;
      else if (angleOffSphericalNormal > topsoilTailStartSlope)
        flatness[thisStep] = Mathf.InverseLerp(topsoilTailEndSlope, topsoilTailStartSlope, angleOffSphericalNormal);
      else
        flatness[thisStep] = 1f;
    }
  }
  
  public void UpdateMoisture (WorldStatus wStatus, int thisInd)
  {
    // wcRend only exists after MakeMeshes, so earlier calls return here.
    if (wcRend == null)
      return;

    int curIndBefore = thisInd - 1;
    int curIndAfter = thisInd + 1;

    // Wraps the neighbour indices around the ring of cells, so cell 0's previous neighbour is the
    // last cell.
    if (curIndBefore < 0)
      curIndBefore = wStatus.NumCells-1;

    if (curIndAfter == wStatus.NumCells)
      curIndAfter = 0;

    // Lerping by deltaTime each frame eases the value toward its target instead of jumping to it.
    moistureStart = Mathf.Lerp(moistureStart, (wStatus.CellStatus[curIndBefore].Moisture + wStatus.CellStatus[thisInd].Moisture)*0.5f, Time.deltaTime);
    moistureEnd = Mathf.Lerp(moistureEnd, (wStatus.CellStatus[curIndAfter].Moisture + wStatus.CellStatus[thisInd].Moisture)*0.5f, Time.deltaTime);

    // The midpoint step index; with 69 steps it is 34.
    moistureHalf = (stepsRend -1) * 0.5f;
    
    for (int i=0; i < stepsRend; i++)
    {
      // The first half blends from the average of this cell and the previous cell at i = 0 to this
      // cell's own AnimatedNutrition at the midpoint. The second half blends out to the average
      // with the next cell, reaching it at i = 68 in the 69-step example.
      if (i < moistureHalf)
        moisturePerRenderStep[i] = Mathf.Lerp((MyWorldCell.AnimatedNutrition + MyWorldCell.MyWorldInstance.WorldCells[curIndBefore].AnimatedNutrition)*0.5f, MyWorldCell.AnimatedNutrition, (i) / moistureHalf);
      else
        moisturePerRenderStep[i] = Mathf.Lerp(MyWorldCell.AnimatedNutrition, (MyWorldCell.AnimatedNutrition + MyWorldCell.MyWorldInstance.WorldCells[curIndAfter].AnimatedNutrition)*0.5f, (i-moistureHalf) / moistureHalf);
    }

    wcRend.UpdateMoisture(moisturePerRenderStep);
    
    // Mesh.uv2 is assigned as a copy, so the updated array has to be reassigned before the mesh
    // sees the change.
    mfRend.mesh.uv2 = wcRend.GetUVs2();
  }
  
  /// <summary>
  /// Kept between calls so the moisture easing continues from frame to frame.
  /// </summary>
  float moistureMiddle;
  float moistureStart;
  float moistureEnd;
  float moistureHalf;

  void ProjectTraceInward(Vector3[] outerTrace, float[] inwardProjections, out Vector3[] innerTrace)
  {
    int count = outerTrace.Length;
    innerTrace = new Vector3[count];

    for (int i=0; i < count; i++)
    {
      // Moves each point TopsoilDepth toward the origin along its own radial direction, so
      // (0,50,0) becomes (0,47,0).
      innerTrace[i] = outerTrace[i] - outerTrace[i].normalized * TopsoilDepth;
    }
  }

  float[] TallyRealDistances(Vector3[] trace)
  {
    float[] distances = new float[trace.Length];

    for (int i = 0; i < trace.Length; i++)
    {
      int prev = i - 1;

      if (prev == trace.Length)
        prev = 0;

      // The first element measures its distance to the last element, treating the trace as closed.
      if (prev == -1)
        prev = trace.Length - 1;

      distances[i] = (trace[prev] - trace[i]).magnitude;
    }

    return distances;
  }

  public IEnumerator MakeMeshes (GameObject rendererObj, GameObject collisionObj)
  {
    // Using the cell's local position as centre makes the vertex positions local to this object.
    wcRend = new WorldCellRenderer(transform.localPosition, stepsRend, SLICE_AXIS, SLICE_DEPTH, vertsOuterRend, vertsInnerRend, normsRend, UVsOuterRend, UVsInnerRend, underwaterness);
    wcCol = new WorldCellCollision(transform.localPosition, stepsCol, SLICE_AXIS, SLICE_DEPTH, vertsOuterCol, normsCol);
    
    // MeshFilters are added only on the first call, so later calls reuse them and overwrite their
    // meshes.
    if (mfRend == null)
    {
      mfRend = rendererObj.AddComponent<MeshFilter>();
    }
    
    if (mfCol == null)
    {
      mfCol = collisionObj.AddComponent<MeshFilter>();
    }

    // Vertices are assigned before triangles because Unity checks triangle indices against the
    // current vertex count.
    mfRend.mesh.vertices = wcRend.GetVerticies();
    mfRend.mesh.normals = wcRend.GetNorms();
    mfRend.mesh.uv = wcRend.GetUVs();
    mfRend.mesh.uv1 = wcRend.GetUVs();
    mfRend.mesh.uv2 = wcRend.GetUVs2();
    mfRend.mesh.SetTriangles(wcRend.GetTriangles(), 0);
    
    mfCol.mesh.vertices = wcCol.GetVerticies();
    mfCol.mesh.normals = wcCol.GetNorms();
    mfCol.mesh.SetTriangles(wcCol.GetTriangles(), 0);

    // Bounds are recomputed because the vertices were replaced, and Unity uses the bounds for
    // culling.
    mfRend.mesh.RecalculateBounds();
    mfCol.mesh.RecalculateBounds();
    
    yield return null;
  }
}
