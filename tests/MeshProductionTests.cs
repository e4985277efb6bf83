/*
 * Checks that Merge joins prepared makers into one mesh, that a Merge of no makers gives an empty
 * mesh, and that MeshInstantiator builds a child object rendering a RingsMB mesh with the given
 * material. The source makers are prepared before the merge is built, and the merge is prepared
 * through the ColourItSolid wrapped round it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MeshProductionTests
{
    [Fact]
    public void MergeJoinsMakersAndOffsetsTheSecondOnesIndices()
    {
        Rings ring = new Rings(8, 1f, 0.5f, 2);
        TranslateMesh moved = new TranslateMesh(new Vector3(5f, 0f, 0f), new Rings(8, 1f, 0.5f, 2));
        ring.PrepMeshData();
        moved.PrepMeshData();

        Merge merge = new Merge(new List<MeshMaker> { ring, moved });
        ColourItSolid solid = new ColourItSolid(merge, Color.red);
        solid.PrepMeshData();

        int n = ring.Vertices.Length;
        Assert.Equal(2 * n, solid.Vertices.Length);
        Assert.Equal(ring.Triangles.Length + moved.Triangles.Length, solid.Triangles.Length);
        // The second maker's indices are shifted by the first maker's vertex count n, so they
        // point at its own vertices in the joined list.
        Assert.Equal(moved.Triangles.Select(i => i + n), solid.Triangles.Skip(ring.Triangles.Length));
        Assert.Equal(moved.Vertices[3], solid.Vertices[n + 3]);
        Assert.All(solid.MyColours, c => Assert.Equal(Color.red, c));
    }

    [Fact]
    public void EmptyMergeGivesAnEmptyMesh()
    {
        Merge merge = new Merge(new List<MeshMaker>());
        merge.PrepMeshData();

        Assert.Empty(merge.CreateMesh().vertices);
    }

    [Fact]
    public void InstantiatorBuildsAChildRenderingTheProducersMesh()
    {
        Host.Reset();
        GameObject go = new GameObject("Rings");
        RingsMB rings = go.AddComponent<RingsMB>();
        rings.segments = rings.includedSegments = 10;
        rings.rings = 2;
        MeshInstantiator instantiator = go.AddComponent<MeshInstantiator>();
        instantiator.meshProducer = rings;
        instantiator.material = Host.NewMaterial("Sky");

        instantiator.Init();

        Assert.True(instantiator.IsInstantiated);
        // The instance object is a child of the producer's object, not a separate root.
        Assert.Same(go.transform, instantiator.InstanceGameObject.transform.parent);
        Mesh mesh = instantiator.InstanceGameObject.GetComponent<MeshFilter>().sharedMesh;
        // All 10 segments are included, so the ring closes without an extra column: 10 segments ×
        // 2 rings × 2 vertices.
        Assert.Equal(10 * 2 * 2, mesh.vertices.Length);
        Assert.Equal(10 * 2 * 6, mesh.triangles.Length);
        Assert.Same(instantiator.material, instantiator.InstanceRenderer.sharedMaterial);
    }
}
