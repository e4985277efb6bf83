using UnityEngine;
using Xunit;

public class TiltTests
{
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void OrientationCopierTurnsWithTheDeviceEachFrame()
    {
        Host.Reset();
        Host.SupportsAccelerometer = true;
        Host.Acceleration = new Vector3(0f, -1f, 0f);   // held upright, landscape (the default screen)
        GameObject holder = new GameObject("Holder");
        holder.AddComponent<DeviceOrientationCopier>();
        GameObject inner = new GameObject("Inner");
        inner.transform.parent = holder.transform;
        inner.AddComponent<DeviceOrientationCopier>();
        Host.Frame();
        Near(Vector3.left, holder.transform.up);

        Host.Acceleration = new Vector3(0f, 0f, -1f);   // laid flat, screen up, facing east
        Host.CompassHeading = 90f;
        Host.Frame();
        Near(Vector3.down, holder.transform.forward);
        Near(Vector3.right, holder.transform.up);
        Assert.Equal(holder.transform.localRotation, inner.transform.localRotation);
    }
}
