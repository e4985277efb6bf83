/*
 * Three facts build planets and bodies from components, run simulated seconds, and compare
 * velocities with the pull each source was given. A Planet gets a PlanetGravSource with an
 * acceleration, and its PlanetInstance surface is made a sphere of the given radius with constant
 * noise. A Body has Unity's gravity turned off, so only the custom pull, scaled by gravMultiplier,
 * moves it. The last fact uses a constant force weakened by damage instead of gravity.
 */
using UnityEngine;
using Xunit;

// The custom gravity: sources that register themselves, bodies pulled toward the nearest, forces applied each step.
public class GravityTests
{
    // A planet of the given radius (its surface flat: constant noise) that pulls with its source.
    static PlanetGravSource Planet(Vector3 centre, float radius, float pull)
    {
        GameObject planet = new GameObject("Planet");
        planet.transform.position = centre;
        PlanetGravSource source = planet.AddComponent<PlanetGravSource>();
        source.accelerationDueToGrav = pull;
        // The test relies on adding PlanetGravSource to also bring a PlanetInstance, since it is
        // fetched here without being added.
        planet.GetComponent<PlanetInstance>().ApplyNoiseModule(new LibNoise.Unity.Generator.Const(0.0), radius, 0f, Vector3.zero);
        return source;
    }

    static Rigidbody Body(Vector3 position, float gravMultiplier)
    {
        GameObject body = new GameObject("Body");
        // The body stays inactive until gravMultiplier and useGravity are set, so its components
        // start with the final values.
        body.SetActive(false);
        body.transform.position = position;
        body.AddComponent<Rigidbody>().useGravity = false;
        body.AddComponent<CustoGravObject>().gravMultiplier = gravMultiplier;
        body.SetActive(true);
        return body.rigidbody;
    }

    [Fact]
    public void BodiesFallTowardAPlanetFasterWithALargerMultiplier()
    {
        Host.Reset();
        Planet(Vector3.zero, 10f, 10f);
        Rigidbody light = Body(new Vector3(0f, 50f, 0f), 1f);
        Rigidbody heavy = Body(new Vector3(50f, 0f, 0f), 2f);

        Host.RunSeconds(1f);

        // A pull of 10 for 1 s gives about 10 toward the centre for multiplier 1 and 20 for
        // multiplier 2, in each body's own direction. The tolerances allow for the discrete
        // physics steps.
        Assert.True((light.velocity - new Vector3(0f, -10f, 0f)).magnitude < 0.3f, light.velocity.ToString());
        Assert.True((heavy.velocity - new Vector3(-20f, 0f, 0f)).magnitude < 0.6f, heavy.velocity.ToString());
        // Falling from 50 at about 10 per second squared covers roughly 0.5 × 10 × 1² = 5 in a
        // second, so y ends near 45.
        Assert.True(light.position.y < 46f);
    }

    [Fact]
    public void BodiesFallTowardTheNearerSurface()
    {
        Host.Reset();
        // The small planet's centre is nearer the first body, the big planet's surface nearer.
        Planet(new Vector3(-40f, 0f, 0f), 25f, 10f);
        // First body at 0: small centre 30 away, surface 25; big centre 40 away, surface 15, so it
        // goes toward −x. Second body at 20: small surface 10 − 5 = 5, big surface 60 − 25 = 35,
        // so +x. Half a second at 10 gives about 5, hence the bound of 4.
        Planet(new Vector3(30f, 0f, 0f), 5f, 10f);
        Rigidbody first = Body(Vector3.zero, 1f);
        Rigidbody second = Body(new Vector3(20f, 0f, 0f), 1f);

        Host.RunSeconds(0.5f);

        Assert.True(first.velocity.x < -4f, first.velocity.ToString());
        Assert.True(second.velocity.x > 4f, second.velocity.ToString());
    }

    [Fact]
    public void DamageWeakensTheConstantForceAndTheBodySlowsItsGain()
    {
        Host.Reset();
        GameObject rocket = new GameObject("Rocket");
        rocket.SetActive(false);
        rocket.AddComponent<Rigidbody>().useGravity = false;
        rocket.AddComponent<ConstantlyAppliedForce>().force = new Vector3(4f, 0f, 0f);
        SimpleDamage damage = rocket.AddComponent<SimpleDamage>();
        damage.enableDebug = false;
        rocket.AddComponent<AdjustFixedForceByDamage>().forcePercentMin = 0.2f;
        rocket.SetActive(true);

        Host.RunSeconds(1f);
        float full = rocket.rigidbody.velocity.x;
        damage.DoDamage(0.5f);
        Host.RunSeconds(1f);

        // Half damage leaves 2.4 of the force 4, a factor of 0.6, which matches 0.2 + 0.8 × 0.5
        // with forcePercentMin 0.2.
        Assert.Equal(new Vector3(2.4f, 0f, 0f), rocket.GetComponent<ConstantlyAppliedForce>().force);
        // With the default mass of 1, the second second's gain in velocity should be 0.6 of the
        // first second's, compared to one decimal place.
        Assert.Equal(full * 0.6f, rocket.rigidbody.velocity.x - full, 1);
    }
}
