/*
 * Builds a procedural grass-tuft mesh of tapering blades and shares it through a static cache
 * keyed by meshName. Init stores the transform and calls InitGrassMesh, which needs a MeshFilter.
 * The first instance for a name generates the mesh through CreateGrassTuff and records its
 * renderer's material, and later instances reuse both. CreateGrassTuff sizes the vertex, UV and
 * triangle arrays, then calls CreateGrassBlade for each blade with running offsets, so each blade
 * fills its own slice before the arrays are copied into the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrassTuff : MonoBehaviour {
  public string meshName = "GrassTuff_Full";

  public int bladeResolution = 5;
  public float depth = 10f;
  public float density = 1f;
  public float bladeWidth = 1f;
  public float bladeHeight = 1f;
  public float tuffWidth = 4f;
  public float bladeWidthVariance;
  public float bladeHeightVariance;
  public float minBendiness = 0.5f;
  public float maxBendiness = 1f;
  /// <summary>
  /// Shared by all instances: a later tuff with the same meshName gets the first one's mesh,
  /// whatever its own blade settings.
  /// </summary>
  protected static Dictionary<string, Mesh> meshRefs = new Dictionary<string, Mesh>();

  public bool regenerate = false;

  public Transform MyTransform;
  private Vector3[] vertices;
  private Vector2[] uv1;
  private Vector2[] uv2;
  private Vector3[] normals;
  private int[] triangles;
  private MeshFilter m_MeshFilter;
  protected static MeshRenderer meshRendererRef;
  protected static Material materialRef;

  // Use this for initialization
  public void Init() {
    MyTransform = transform;
    InitGrassMesh();
  }

  public void InitGrassMesh() {
    m_MeshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
    if (!m_MeshFilter) {
      Debug.LogError("MeshFilter not found!");
      return;
    }

    // Only the first instance for a name builds the mesh and stores its renderer's material in the
    // statics; the others copy that material onto their renderer.
    if (!meshRefs.ContainsKey(meshName)) {
      CreateGrassTuff();
      meshRendererRef = (MeshRenderer)GetComponent(typeof(MeshRenderer));
      materialRef = meshRendererRef.sharedMaterial;
    } else {
      MeshRenderer meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
      meshRenderer.sharedMaterial = materialRef;
    }
    m_MeshFilter.sharedMesh = meshRefs[meshName];
  }

  private void CreateGrassTuff() {
    // The defaults give 1 * 4 / 1 = 4 blades; a result of 0 leaves every array empty and skips the
    // loop.
    int bladeCount = Mathf.RoundToInt(density * tuffWidth / bladeWidth);
    // Two base vertices, two per inner level and one tip: bladeResolution 5 gives 11 vertices and
    // (11 - 2) * 3 = 27 indices, four quads of six plus the tip triangle.
    int verticlesPerBlade = 2 + (2 * (bladeResolution - 1)) + 1;
    vertices = new Vector3[verticlesPerBlade * bladeCount];
    uv1 = new Vector2[verticlesPerBlade * bladeCount];
    uv2 = new Vector2[verticlesPerBlade * bladeCount];
    triangles = new int[bladeCount * (verticlesPerBlade - 2) * 3];

    // The key exists from here on, but its mesh stays empty until the assignments after the loop.
    meshRefs.Add(meshName, new Mesh());

    int vertIndex = 0;
    int triIndex = 0;
    float startX = 0;
    for (int i = 0; i < bladeCount; ++i) {
      float bendiness = Random.Range(minBendiness, maxBendiness);
      // About three blades in four get a random colour scale; the rest get 1.
      float colourScale = Random.value > 0.25f ? Random.Range(0f, 1f) : 1;

      float zValue = Random.Range(-depth * 0.5f, depth * 0.5f);
      // Each start falls in its own slot of the width: with 4 blades, i = 1 gives t from 0.25 to
      // 0.5, so x lies between -1 and 0.
      startX = Mathf.Lerp(tuffWidth * -0.5f, tuffWidth * 0.5f, (float)i / (float)bladeCount + Random.Range(0, 1.0f / bladeCount));

      float width = Random.Range(bladeWidth - (bladeWidthVariance * bladeWidth), bladeWidth + (bladeWidthVariance * bladeWidth));
      float height = Random.Range(bladeHeight - (bladeHeightVariance * bladeHeight), bladeHeight + (bladeHeightVariance * bladeHeight));

      CreateGrassBlade(startX, width, height, bendiness, colourScale, vertIndex, triIndex, zValue);

      vertIndex += verticlesPerBlade;
      triIndex += (verticlesPerBlade - 2) * 3;
    }

    // Vertices go in before triangles so that the indices refer to vertices the mesh already has.
    meshRefs[meshName].vertices = vertices;
    meshRefs[meshName].uv = uv1;
    meshRefs[meshName].uv2 = uv2;
    meshRefs[meshName].triangles = triangles;
  }

  private void CreateGrassBlade(float startX, float width, float height, float bendiness, float colourScale, int vertIndex, int triIndex, float zValue) {
    float centreX = startX;
    float y = 0;
    // Each level moves both edges inward; width 1 at resolution 5 steps by 0.1, so the last inner
    // level spans 0.4 to 0.6 past startX and the tip sits at 0.5.
    float increaseWidth = width * 0.5f / bladeResolution;
    float increaseHeight = height / bladeResolution;
    float uvZValue = 1;

    vertices[vertIndex + 0] = new Vector3(centreX, y, zValue);
    vertices[vertIndex + 1] = new Vector3(centreX + width, y, zValue);

    // Divided by bladeHeight rather than this blade's height, so taller-than-average blades pass 1
    // at the tip.
    float uvHeight = vertices[vertIndex].y / bladeHeight;
    uv1[vertIndex + 0] = new Vector2(bendiness, uvHeight);
    uv1[vertIndex + 1] = new Vector2(bendiness, uvHeight);

    uv2[vertIndex + 0] = new Vector2(colourScale, uvZValue);
    uv2[vertIndex + 1] = new Vector2(colourScale, uvZValue);
    vertIndex += 2;
    uvZValue = 1;


    // Each pass adds a pair and two triangles, (previous left, new left, previous right) and (new
    // left, new right, previous right), closing the quad below.
    for (int i = 1; i < bladeResolution; ++i) {
      // Increase height
      y += increaseHeight;
      vertices[vertIndex + 0] = new Vector3(centreX + (i * increaseWidth), y, zValue);
      vertices[vertIndex + 1] = new Vector3((centreX + width) - (i * increaseWidth), y, zValue);

      uvHeight = vertices[vertIndex].y / bladeHeight;
      uv1[vertIndex + 0] = new Vector2(bendiness, uvHeight);
      uv1[vertIndex + 1] = new Vector2(bendiness, uvHeight);

      uv2[vertIndex + 0] = new Vector2(colourScale, uvZValue);
      uv2[vertIndex + 1] = new Vector2(colourScale, uvZValue);

      // Add the triangles to join up the previous quad
      triangles[triIndex + 0] = vertIndex - 2;
      triangles[triIndex + 1] = vertIndex;
      triangles[triIndex + 2] = vertIndex - 1;
      triangles[triIndex + 3] = vertIndex;
      triangles[triIndex + 4] = vertIndex + 1;
      triangles[triIndex + 5] = vertIndex - 1;

      vertIndex += 2;
      triIndex += 6;
    }

    uvZValue = 1;

    // Add the top vertex
    vertices[vertIndex] = new Vector3(centreX + (width * 0.5f), height, zValue);

    uvHeight = vertices[vertIndex].y / bladeHeight;
    uv1[vertIndex] = new Vector2(bendiness, uvHeight);
    uv2[vertIndex] = new Vector2(colourScale, uvZValue);

    // Add the triangles to join up the previous quad
    triangles[triIndex + 0] = vertIndex - 2;
    // The tip triangle joins the last pair to the apex, filling this blade's final three indices.
    triangles[triIndex + 1] = vertIndex;
    triangles[triIndex + 2] = vertIndex - 1;
  }
}
