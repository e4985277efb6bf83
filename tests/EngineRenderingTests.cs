using UnityEngine;
using Xunit;

// The Shu thumbnail camera squaring its viewport, seen through the camera stand-in's mappings.
public class EngineRenderingTests
{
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
}
