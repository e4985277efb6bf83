using UnityEngine;
using Xunit;

// The physics stand-in's rules that the game's scripts rest on: forces and gravity integrated each fixed step,
// raycasts against the scene's colliders, collisions delivered by the host.
public class EnginePhysicsTests
{
    class Bumped : MonoBehaviour
    {
        public Collision last;

        void OnCollisionEnter(Collision c)
        {
            last = c;
        }
    }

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

    [Fact]
    public void BodiesFallUnderGravitySlowedByDragButKinematicOnesStay()
    {
        Host.Reset();
        Rigidbody free = new GameObject("Free").AddComponent<Rigidbody>();
        Rigidbody dragged = new GameObject("Dragged").AddComponent<Rigidbody>();
        dragged.drag = 1f;
        Rigidbody held = new GameObject("Held").AddComponent<Rigidbody>();
        held.isKinematic = true;
        held.AddForce(Vector3.up * 100f);

        Host.RunSeconds(1f);

        Assert.Equal(-9.81f, free.velocity.y, 2);
        // Semi-implicit Euler: 50 steps of 0.02 s fall 9.81 * 0.02² * (1 + ... + 50).
        Assert.Equal(-5.003f, free.position.y, 2);
        Assert.InRange(dragged.velocity.y, -6.3f, -6.1f);
        Assert.Equal(Vector3.zero, held.position);
    }

    [Fact]
    public void RaycastFindsTheNearestColliderInReachOnTheMaskedLayers()
    {
        Host.Reset();
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0f, 0f, 10f);
        wall.transform.localScale = new Vector3(1f, 1f, 4f);
        wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
        GameObject ball = new GameObject("Ball");
        ball.transform.position = new Vector3(0f, 0f, 5f);
        ball.AddComponent<SphereCollider>().radius = 1f;
        ball.layer = LayerMask.NameToLayer("Balls");
        Ray ahead = new Ray(Vector3.zero, Vector3.forward);
        RaycastHit hit;

        Assert.True(Physics.Raycast(ahead, out hit));
        Assert.Equal(4f, hit.distance, 4);
        Assert.Same(ball.collider, hit.collider);
        Assert.Equal(Vector3.back, hit.normal);

        int wallsOnly = ~(1 << LayerMask.NameToLayer("Balls"));
        Assert.True(Physics.Raycast(ahead, out hit, 100f, wallsOnly));
        Assert.Equal(8f, hit.distance, 4);
        Assert.Equal(new Vector3(0f, 0f, 8f), hit.point);
        Assert.False(Physics.Raycast(ahead, out hit, 7.9f, wallsOnly));
        Assert.False(Physics.Raycast(new Ray(Vector3.zero, Vector3.back), out hit));
        Assert.False(Physics.Raycast(new Ray(new Vector3(0f, 0f, 5f), Vector3.up), out hit));

        wall.collider.enabled = false;
        Assert.False(Physics.Raycast(ahead, out hit, 100f, wallsOnly));

        // A mesh collider takes the mesh its object already shows, as WorldCell's collision objects do.
        GameObject ground = new GameObject("Ground");
        ground.transform.position = new Vector3(0f, -2f, 0f);
        ground.transform.localScale = new Vector3(10f, 1f, 10f);
        Mesh quad = new Mesh();
        quad.vertices = new[] { new Vector3(-1f, 0f, -1f), new Vector3(-1f, 0f, 1f), new Vector3(1f, 0f, 1f), new Vector3(1f, 0f, -1f) };
        quad.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        ground.AddComponent<MeshFilter>().sharedMesh = quad;
        ground.AddComponent<MeshCollider>();
        Assert.True(Physics.Raycast(new Ray(new Vector3(7f, 3f, -4f), Vector3.down), out hit));
        Assert.Equal(5f, hit.distance, 4);
        Assert.Equal(Vector3.up, hit.normal);
        Assert.False(Physics.Raycast(new Ray(new Vector3(11f, 3f, 0f), Vector3.down), out hit));
    }

    static SimpleDamage Damageable(GameObject go)
    {
        SimpleDamage health = go.AddComponent<SimpleDamage>();
        health.enableDebug = false;
        go.AddComponent<DamageOnImpact>();
        return health;
    }

    [Fact]
    public void HostCollisionReachesBothObjectsScripts()
    {
        Host.Reset();
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
        SimpleDamage groundHealth = Damageable(ground);
        GameObject ball = new GameObject("Ball");
        ball.transform.position = new Vector3(1f, 2f, 0f);
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>().velocity = new Vector3(0f, -55f, 0f);
        SimpleDamage ballHealth = Damageable(ball);
        Bumped ballSide = ball.AddComponent<Bumped>();
        Host.Frame();

        Host.Collide("Enter", ball, ground);

        // A hit at 55 (between DamageOnImpact's 10 and 100) does 0.55 damage to each side.
        Assert.Equal(0.45f, ballHealth.HealthPercentage, 4);
        Assert.Equal(0.45f, groundHealth.HealthPercentage, 4);
        Assert.Same(ground.collider, ballSide.last.collider);
        Assert.Equal(new Vector3(1f, 0.5f, 0f), ballSide.last.contacts[0].point);
        Assert.Equal(Vector3.up, ballSide.last.contacts[0].normal);
    }
}
