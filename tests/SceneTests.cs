using UnityEngine;
using Xunit;

// The main scene's ground: with the engine's contact step on (Host.DetectContacts), as the start program runs it,
// Shu falls onto a world, rests on its cells' colliders as terrain, and rolls over them.
public class SceneTests
{
    static float Gap(Shu shu, WorldInstance world)
    {
        Vector3 p = shu.transform.position;
        return p.magnitude - world.SampleSurfacePointWorld(p).magnitude - shu.collider.bounds.extents.x;
    }

    [Fact]
    public void ShuFallsOntoTheWorldRestsOnItsGroundAndRollsOverIt()
    {
        FolkTests.ResetScene();
        Host.DetectContacts = true;
        WorldInstance earth = FolkTests.World(20f);
        FolkControllerHumanInput input = FolkTests.HumanInput();
        Shu shu = FolkTests.NewFolk<Shu>("Shu Folk", FolkTests.Above(earth.WorldCells[0], 4f));
        shu.propertyFile = "Shu";
        shu.GravMultiplierBase = 1f;
        shu.gameObject.SetActive(true);
        FolkTests.Steer(input, shu);

        Host.RunSeconds(1.5f);
        Assert.InRange(Gap(shu, earth), -0.2f, 0.2f);
        Assert.Equal(CollisionType.Terrain, shu.LastCollisionType);
        Assert.True(Vector3.Dot(shu.LastCollisionNormal, shu.LastUpVector) > 0.95f);

        int cell = shu.LastCellIndexOnWorld;
        Host.SetAxis("Horizontal", 1f);
        Host.RunSeconds(1f);
        Assert.NotEqual(cell, shu.LastCellIndexOnWorld);
        Assert.InRange(Gap(shu, earth), -0.2f, 0.2f);
        Assert.True(Vector3.Dot(shu.rigidbody.velocity, shu.LastPlanetTangent) > 1f);
        Assert.Empty(Host.Errors);
    }
}
