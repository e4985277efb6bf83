using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

// The rendering, asset and camera rules of the engine stand-in that the game's jobs rest on.
public class EngineRenderingTests
{
    static GrassTuff NewTuff(Material material)
    {
        GameObject go = new GameObject("Tuff");
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        GrassTuff tuff = go.AddComponent<GrassTuff>();
        tuff.meshName = "Test tuff " + material.GetInstanceID();
        tuff.Init();
        return tuff;
    }

    [Fact]
    public void MeshKeepsTheGameDataAndMeshFilterCopiesTheSharedMeshOnRead()
    {
        Host.Reset();
        Material grass = Host.NewMaterial("Grass");
        MeshFilter first = NewTuff(grass).GetComponent<MeshFilter>();
        GrassTuff second = NewTuff(grass);

        // Four blades of 11 vertices and 9 triangles, set after the vertices, bounds from them.
        Mesh shared = first.sharedMesh;
        Assert.Same(shared, second.GetComponent<MeshFilter>().sharedMesh);
        Assert.Same(grass, second.renderer.sharedMaterial);
        Assert.Equal(44, shared.vertices.Length);
        Assert.Equal(108, shared.triangles.Length);
        Assert.Equal(44, shared.uv2.Length);
        Assert.True(shared.bounds.size.x > 3f && shared.bounds.size.y > 0.9f);
        Assert.Empty(Host.Errors);

        Mesh own = second.GetComponent<MeshFilter>().mesh;
        own.vertices = new Vector3[44];
        Assert.NotSame(shared, own);
        Assert.Same(own, second.GetComponent<MeshFilter>().mesh);
        Assert.NotEqual(Vector3.zero, shared.vertices[1]);

        // A strip turns every other triangle round and drops the degenerate joins.
        own.SetTriangleStrip(new[] { 0, 1, 2, 3, 3, 4, 4, 5, 6 }, 0);
        Assert.Equal(new[] { 0, 1, 2, 2, 1, 3, 4, 5, 6 }, own.triangles);
        own.triangles = new[] { 0, 1, 44 };
        Assert.Single(Host.Errors);
        Assert.Equal(9, own.triangles.Length);
    }

    [Fact]
    public void ResourcesLoadReadsTheTextAssetBesideTheProgram()
    {
        Host.Reset();
        string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Shu Properties");
        Directory.CreateDirectory(folder);
        string cwd = Directory.GetCurrentDirectory();
        ShuProperties saved = ShuProperties.Default();
        saved.MaxJumpVelocity = 31f;
        try
        {
            // The game saves beside the working folder, as the editor does, and loads through Resources.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            saved.Save("Rendering test");

            Assert.Equal(31f, ShuProperties.Load("Rendering test").MaxJumpVelocity);
            Assert.Equal(22f, ShuProperties.Load("No such file").MaxJumpVelocity);
            Assert.Contains(Host.Log, line => line.Contains("No such file"));
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            File.Delete(Path.Combine(folder, "Rendering test.xml"));
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CameraMapsWorldToViewportAndBackInItsScreenRect(bool orthographic)
    {
        Host.Reset();
        Host.SetScreen(1024, 768);
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(3f, 2f, -10f);
        go.transform.rotation = Quaternion.Euler(10f, 30f, 0f);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = orthographic;
        cam.orthographicSize = 4f;
        // The game squares the viewport in pixels: 0.15 x 0.2 of a 1024x768 screen.
        go.AddComponent<CameraPositionShuCam>();
        Host.Frame();

        Assert.Same(cam, Camera.main);
        Assert.Equal(0.15f, cam.rect.width, 4);
        Vector3 point = new Vector3(5f, -1f, 8f);
        Vector3 viewport = cam.WorldToViewportPoint(point);
        Assert.True((cam.ViewportToWorldPoint(viewport) - point).magnitude < 1e-3f);
        Vector3 screen = cam.WorldToScreenPoint(point);
        Assert.Equal(viewport.x * 153.6f, screen.x, 2);
        Assert.True((cam.ScreenToWorldPoint(screen) - point).magnitude < 1e-3f);

        // The corner at distance 10 lies half a view out on both axes: square, so equal.
        Vector3 corner = Quaternion.Inverse(go.transform.rotation) * (cam.ViewportToWorldPoint(new Vector3(1f, 1f, 10f)) - go.transform.position);
        float half = orthographic ? 4f : 10f * Mathf.Sin(30f * Mathf.Deg2Rad) / Mathf.Cos(30f * Mathf.Deg2Rad);
        Assert.Equal(half, corner.x, 3);
        Assert.Equal(half, corner.y, 3);
        Assert.Equal(10f, corner.z, 3);

        cam.enabled = false;
        Assert.Null(Camera.main);
    }

    [Fact]
    public void EncodeToPNGWritesADecodablePng()
    {
        Texture2D texture = new Texture2D(3, 2);
        texture.SetPixel(0, 0, Color.red);
        texture.SetPixel(2, 1, new Color(0f, 0f, 1f, 0.5f));
        texture.Apply();

        byte[] png = texture.EncodeToPNG();

        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[0..8]);
        Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
        Assert.Equal(3, png[19]);
        Assert.Equal(2, png[23]);
        int idatLength = (png[33] << 24) | (png[34] << 16) | (png[35] << 8) | png[36];
        Assert.Equal("IDAT", System.Text.Encoding.ASCII.GetString(png, 37, 4));
        MemoryStream rows = new MemoryStream();
        using (ZLibStream z = new ZLibStream(new MemoryStream(png, 41, idatLength), CompressionMode.Decompress)) z.CopyTo(rows);
        byte[] raw = rows.ToArray();
        // Top row first: the blue pixel (row 1) opens the image, the red one (row 0) starts the last row.
        Assert.Equal(2 * (1 + 3 * 4), raw.Length);
        Assert.Equal(new byte[] { 0, 0, 255, 128 }, raw[9..13]);
        Assert.Equal(new byte[] { 255, 0, 0, 255 }, raw[14..18]);
    }
}
