using UnityEngine;
using Xunit;

// The tilt pushing a rigidbody through the physics stand-in's fixed steps.
public class EnginePhysicsTests
{
    [Fact]
    public void TiltPushesTheRigidbodyEachFixedStep()
    {
        Host.Reset();
        Host.Acceleration = new Vector3(0.6f, 0.8f, 0f);
        GameObject ball = new GameObject("Ball");
        ball.AddComponent<Rigidbody>().useGravity = false;
        ball.AddComponent<Accelerometer2DGravity>();
        ball.AddComponent<AccelGrav2DRigidbody>().gravityInfluence = 2f;

        Host.RunSeconds(1f);

        // 2 m/s² along the tilt for 50 fixed steps (the first frame is too short for one, and reads the tilt).
        Assert.True(ball.rigidbody.velocity == new Vector3(1.2f, 1.6f, 0f));
        Assert.Equal(0.612f, ball.transform.position.x, 3);
    }
}
