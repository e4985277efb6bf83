/*
 * Checks how device tilt reaches the scene through Host's fake accelerometer, compass and keys.
 * DeviceOrientationCopier turns objects with the device, and Accelerometer2DGravity's screen
 * gravity drives the offsetters, the black hole, the SimpleMover and the rotater. Near compares
 * vectors within a tolerance and reports both on failure.
 */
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
        // Held upright in landscape, the holder's up points to world left.
        Near(Vector3.left, holder.transform.up);

        Host.Acceleration = new Vector3(0f, 0f, -1f);   // laid flat, screen up, facing east
        Host.CompassHeading = 90f;
        Host.Frame();
        Near(Vector3.down, holder.transform.forward);
        Near(Vector3.right, holder.transform.up);
        // Equal local rotations mean each copier sets its own localRotation, so the nested one
        // ends up turned twice in world space.
        Assert.Equal(holder.transform.localRotation, inner.transform.localRotation);
    }

    // A tilted device, read by the scene's Accelerometer2DGravity, and the things it moves (the scene keeps them
    // inactive until set, as a loaded scene would hand them their fields).
    static SimpleMover TiltScene(out AccelGrav2DOffsetter offsetter, out PlanerBlackHole hole, out AccelGrav2DRotater rotater)
    {
        new GameObject("Tilt").AddComponent<Accelerometer2DGravity>();
        offsetter = new GameObject("Background").AddComponent<AccelGrav2DOffsetter>();
        offsetter.transform.position = new Vector3(0f, 0f, 10f);
        GameObject holeObject = new GameObject("Black Hole");
        holeObject.transform.position = new Vector3(0f, 0f, 5f);
        hole = holeObject.AddComponent<PlanerBlackHole>();
        holeObject.AddComponent<AccelGrav2DOffsetterBlackHole>();
        rotater = new GameObject("Leaf").AddComponent<AccelGrav2DRotater>();
        GameObject mover = new GameObject("Mover");
        mover.AddComponent<AccelGrav2DOffsetterSM>();
        return mover.AddComponent<SimpleMover>();
    }

    [Fact]
    public void TiltMovesTheOffsettersAndTurnsTheRotater()
    {
        Host.Reset();
        Host.Acceleration = new Vector3(0.6f, -0.8f, 0f);   // down and to the right
        AccelGrav2DOffsetter offsetter;
        PlanerBlackHole hole;
        AccelGrav2DRotater rotater;
        SimpleMover mover = TiltScene(out offsetter, out hole, out rotater);

        // Eight seconds let the eased positions settle within the 0.5 tolerances.
        Host.RunSeconds(8f);

        // Offsets of at most 160 across and 240 up, brought to the plane z = 0.
        Near(new Vector3(96f, -192f, 0f), offsetter.transform.position, 0.5f);
        // Targets sit exactly on 0.6 * 160 = 96 across and -0.8 * 240 = -192 up, while the
        // transforms need only be within 0.5 of them.
        Near(new Vector3(96f, -192f, 0f), hole.targetPosition);
        Near(new Vector3(96f, -192f, 0f), hole.transform.position, 0.5f);
        Near(new Vector3(96f, -192f, 0f), mover.TargetMovePoint);
        Near(new Vector3(96f, -192f, 0f), mover.transform.position, 0.5f);
        // Turned to the tilt's angle from straight down: 36.87 degrees.
        Assert.InRange(rotater.transform.eulerAngles.z, 36.6f, 36.87f);
    }

    [Fact]
    public void WithoutAReadingTheEditorTiltsOnlyByTheArrowKeysAndADevicePullsDown()
    {
        Host.Reset();
        // In the editor with no acceleration reading, screen gravity stays zero until an arrow key
        // is held.
        Host.IsEditor = true;
        AccelGrav2DOffsetter offsetter;
        PlanerBlackHole hole;
        AccelGrav2DRotater rotater;
        TiltScene(out offsetter, out hole, out rotater);
        Host.RunSeconds(2f);
        Assert.Equal(Vector2.zero, Accelerometer2DGravity.screenGravity);
        Assert.Equal(Vector2.zero, (Vector2)offsetter.transform.position);
        Assert.Equal(0f, rotater.transform.eulerAngles.z);

        Host.KeyDown(KeyCode.LeftArrow);
        Host.RunSeconds(8f);
        // Left arrow gives gravity (-1, 0): -1 * 160 = -160 across, and a quarter turn of -90
        // degrees for the rotater.
        Assert.Equal(new Vector2(-1f, 0f), Accelerometer2DGravity.screenGravity);
        Near(new Vector3(-160f, 0f, 0f), offsetter.transform.position, 0.5f);
        Assert.InRange(Mathf.DeltaAngle(0f, rotater.transform.eulerAngles.z), -90f, -89.5f);

        // Outside the editor with still no reading, gravity falls back to a slight pull down, (0,
        // -0.2).
        Host.IsEditor = false;
        Host.KeyUp(KeyCode.LeftArrow);
        Host.Frame();
        Assert.Equal(new Vector2(0f, -0.2f), Accelerometer2DGravity.screenGravity);
    }
}
