/*
 * Checks the mesh makers that wrap a source maker and rework its data. Each test builds a small
 * Rings mesh, calls PrepMeshData on the outermost maker and reads back its vertices, normals, UVs,
 * colours and triangles. Expected values are traced by hand. The asserts show that Rings(4, 1, 1,
 * 1) puts vertex 0 at (0, 1, 0), vertex 1 at (0, 2, 0), vertex 2 at (-1, 0, 0) and vertex 3 at
 * (-2, 0, 0): inner and outer vertex pairs, segment by segment, turning from +y toward -x.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The mesh makers: rings and the makers that turn, move, scale, twist and relabel a source.
public class MeshMakerTests
{
    static void AssertClose(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void QuillChainTurnsRenormalsScalesTwistsAndMovesARing()
    {
        // As ShuQuillDispersal chains them: rotate, override normals, scale, colour, twist encoded, translate.
        Rings ring = new Rings(4, 1f, 1f, 1);
        Quaternion tilt = Quaternion.Euler(90f, 0f, 0f);
        TranslateMesh quill = new TranslateMesh(new Vector3(1f, 0f, 0f), new TwistEncoded(new ColourItSolid(
            new ScaleMesh(2f, new OverrideNormals(tilt * Vector3.up, new RotateMesh(tilt, ring))), Color.red), 90f));
        quill.PrepMeshData();

        // None of the makers in the chain changes the triangle list.
        Assert.Equal(ring.Triangles, quill.Triangles);
        Assert.Equal(8, quill.Vertices.Length);
        // Euler(90, 0, 0) turns up (0, 1, 0) to (0, 0, 1). The later scale, colour, twist and
        // translate leave the overridden normals as they are.
        Assert.All(quill.Normals, n => AssertClose(new Vector3(0f, 0f, 1f), n));
        // (0, 1, 0) tilts to (0, 0, 1), doubles, moves 1 along x; it lies on the twist axis, so no twist.
        AssertClose(new Vector3(1f, 0f, 2f), quill.Vertices[0]);
        AssertClose(Vector3.zero, quill.UVs1[0]);
        // (-1, 0, 0) stays, doubles to 2 out: a 180 degree twist either way moves it by (4, 0).
        AssertClose(new Vector3(-1f, 0f, 0f), quill.Vertices[2]);
        // TwistEncoded leaves vertices in place and stores the offsets of the twisted positions
        // instead, one turn direction in UV1 and the other in UV2.
        AssertClose(new Vector3(4f, 0f, 0f), quill.UVs1[2]);
        AssertClose(new Vector3(4f, 0f, 0f), quill.UVs2[2]);
        // (-2, 0, 0) doubles to 4 out: a full turn, no offset.
        AssertClose(Vector3.zero, quill.UVs1[3]);
        // On the ring itself (0, 1, 0) is 1 out: a quarter turn each way.
        TwistEncoded flat = new TwistEncoded(ring, 90f);
        flat.PrepMeshData();
        // (0, 1, 0) turned a quarter turn one way lands at (-1, 0), an offset of (-1, -1). Turned
        // the other way it lands at (1, 0), an offset of (1, -1).
        AssertClose(new Vector3(-1f, -1f, 0f), flat.UVs1[0]);
        AssertClose(new Vector3(1f, -1f, 0f), flat.UVs2[0]);
        Assert.All(quill.MyColours, c => Assert.Equal(Color.red, c));
    }

    [Fact]
    public void TwistTurnsEachVertexByItsDistanceAndTransformMeshBakesTheTransform()
    {
        Host.Reset();
        Twist twist = new Twist(new Rings(4, 1f, 1f, 1), 90f, Vector3.forward);
        twist.PrepMeshData();
        // The angle is 90 degrees per unit of distance. Vertex 0, 1 out, turns 90 degrees from (0,
        // 1, 0) to (-1, 0, 0). Vertex 1, 2 out, turns 180 degrees from (0, 2, 0) to (0, -2, 0).
        AssertClose(new Vector3(-1f, 0f, 0f), twist.Vertices[0]);
        AssertClose(new Vector3(0f, -2f, 0f), twist.Vertices[1]);
        // The ring's normals point along -z. A twist about the z axis leaves them unchanged.
        AssertClose(Vector3.back, twist.Normals[1]);

        GameObject holder = new GameObject("Holder");
        holder.transform.position = new Vector3(10f, 0f, 0f);
        holder.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        holder.transform.localScale = Vector3.one * 2f;
        TransformMesh baked = new TransformMesh(holder.transform, new Rings(4, 1f, 1f, 1));
        baked.PrepMeshData();
        // Moving the holder after PrepMeshData does not change the baked vertices, so the
        // transform is read when the data is prepared.
        holder.transform.position = Vector3.zero;
        // Vertex 0 (0, 1, 0) scales to (0, 2, 0), turns to (0, 0, 2) and moves to (10, 0, 2).
        // Vertex 3 (-2, 0, 0) scales to (-4, 0, 0), stays put under the x turn, and moves to (6,
        // 0, 0).
        AssertClose(new Vector3(10f, 0f, 2f), baked.Vertices[0]);
        AssertClose(new Vector3(6f, 0f, 0f), baked.Vertices[3]);
        // The ring normal (0, 0, -1), turned 90 degrees about x, becomes up.
        AssertClose(Vector3.up, baked.Normals[0]);
        Assert.Equal(new[] { 0, 2, 3, 0, 3, 1 }, baked.Triangles.Take(6));
    }

    [Fact]
    public void RingsCloseAFullCircleButGiveAPartOneItsFarEdge()
    {
        Host.Reset();
        GameObject sky = new GameObject("Sky");
        sky.SetActive(false);
        RingsMB rings = sky.AddComponent<RingsMB>();
        rings.segments = 8;
        rings.includedSegments = 2;
        rings.radius = 10f;
        rings.ringRadius = 2f;
        rings.rings = 4;
        rings.startAngle = 90f;
        OverrideUV1ysByDistanceMB byDistance = sky.AddComponent<OverrideUV1ysByDistanceMB>();
        byDistance.source = rings;
        byDistance.distMin = 12f;
        byDistance.distMax = 16f;
        MeshInstantiator instantiator = sky.AddComponent<MeshInstantiator>();
        instantiator.meshProducer = byDistance;
        sky.SetActive(true);
        instantiator.Init();

        // Two segments of eight from 90 degrees: three columns of four rings, the last segment ending on column 2.
        Mesh mesh = instantiator.InstanceGameObject.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(3 * 4 * 2, mesh.vertices.Length);
        Assert.Equal(2 * 4 * 6, mesh.triangles.Length);
        // The last quad joins column 1's outermost ring pair (14, 15) to column 2's (22, 23)
        // instead of wrapping to column 0. Each column holds 4 rings times 2 vertices, 8 in all.
        Assert.Equal(new[] { 14, 22, 23, 14, 23, 15 }, mesh.triangles.Skip(42));
        AssertClose(new Vector3(-10f, 0f, 0f), mesh.vertices[0]);
        // Column 2 lies at 90 + 2 × 45 = 180 degrees, on -y. Its last vertex is 10 + 4 × 2 = 18
        // out.
        AssertClose(new Vector3(0f, -18f, 0f), mesh.vertices[23]);
        // UV y runs 0..1 from 12 to 16 out.
        Assert.Equal(new[] { 0f, 0f, 0f, 0.5f, 0.5f, 1f, 1f, 1f }, mesh.uv.Take(8).Select(uv => (float)System.Math.Round(uv.y, 4)));

        Rings full = new Rings(8, 10f, 2f, 4);
        full.PrepMeshData();
        Assert.Equal(8 * 4 * 2, full.Vertices.Length);
        // A full circle has no extra column: 64 vertices. The last segment's first quad, starting
        // at index 6 × 7 × 4 = 168, joins column 7 (56, 57) back to column 0 (0, 1).
        Assert.Equal(new[] { 56, 0, 1, 56, 1, 57 }, full.Triangles.Skip(6 * 7 * 4).Take(6));
    }

    [Fact]
    public void MakersOnAnEmptySourceGiveAnEmptyMesh()
    {
        Host.Reset();
        // Zero rings gives a source with no vertices or triangles, which every wrapper must pass
        // through.
        Rings empty = new Rings(8, 1f, 1f, 0);
        GameObject holder = new GameObject("Holder");
        MeshMaker[] makers =
        {
            new Twist(empty, 30f, Vector3.back), new TwistEncoded(empty, 30f), new TranslateMesh(Vector3.one, empty),
            new RotateMesh(Quaternion.Euler(0f, 0f, 90f), empty), new ScaleMesh(2f, empty),
            new OverrideNormals(Vector3.up, empty), new OverrideUV1ysByDistance(empty, Vector3.zero, 2f, 8f),
            new TransformMesh(holder.transform, empty)
        };

        foreach (MeshMaker maker in makers)
        {
            maker.PrepMeshData();
            Mesh mesh = maker.CreateMesh();
            Assert.Empty(mesh.vertices);
            Assert.Empty(mesh.triangles);
        }
        // Passing through empty data must also log no errors.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SemiRegularDistributionSpreadsItsValuesFromItsStartToItsEnd()
    {
        // Spacing is (15 - 5) / 4 = 2.5, and the values run from one step past the start, 7.5, up
        // to the end, 15. The start itself is not among them.
        Assert.Equal(new[] { 7.5f, 10f, 12.5f, 15f }, MathHelpers.SemiRegularDistribution(5f, 15f, 4, 0f));
    }
}
