using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Planets: the noise recipes a PlanetType applies to its PlanetInstance, and the generators that mesh the surface.
public class PlanetTests
{
    // A planet object as a scene holds it: PlanetInstance, a recipe with rebuildNow ticked, then the extras.
    static GameObject Planet(Type recipe, float baseRadius, params Type[] extras)
    {
        GameObject go = new GameObject("Planet");
        go.SetActive(false);
        go.AddComponent<PlanetInstance>();
        PlanetType type = (PlanetType)go.AddComponent(recipe);
        type.baseRadius = baseRadius;
        type.rebuildNow = true;
        if (type is NMCBasedPlanet) ((NMCBasedPlanet)type).noiseModuleComponent = go.AddComponent<NoiseModuleComponent>();
        foreach (Type extra in extras) go.AddComponent(extra);
        return go;
    }

    // Surface heights round the planet's equator.
    static float[] Heights(GameObject planet)
    {
        PlanetInstance instance = planet.GetComponent<PlanetInstance>();
        return Enumerable.Range(0, 24).Select(i => instance.SampleHeightLocal(Quaternion.AngleAxis(i * 15f + 7f, Vector3.forward) * Vector3.up)).ToArray();
    }

    static void Rebuild(GameObject planet, int seed)
    {
        PlanetType type = planet.GetComponent<PlanetType>();
        type.seed = seed;
        type.rebuildNow = true;
        Host.Frame();
    }

    [Fact]
    public void RecipeRebuildShapesTheSurfaceWithItsNoiseAndSeed()
    {
        // The recipes that take the planet's seed; the others keep their own (or the library's).
        Type[] seeded = { typeof(BeginnerPlanet01), typeof(BeginnerPlanet02), typeof(CameraTestPlanet), typeof(GartatiaTestPlanet), typeof(NMCBasedPlanet) };
        Type[] unseeded = { typeof(BeginnerPlanet01BG), typeof(BririniaTypePlanet), typeof(EarthTypePlanet), typeof(FlatPlanet), typeof(FluffyLeavesPlanet), typeof(PlayWithPlanet) };
        foreach (Type recipe in seeded.Concat(unseeded))
        {
            Host.Reset();
            GameObject planet = Planet(recipe, 100f);
            Assert.All(Heights(planet), h => Assert.Equal(0f, h));

            planet.SetActive(true);
            Host.Frame();
            float[] first = Heights(planet);
            Assert.False(planet.GetComponent<PlanetType>().rebuildNow);
            Assert.True(first.Max() - first.Min() > 0.3f, recipe.Name + " spans " + first.Min() + ".." + first.Max());

            Rebuild(planet, 2);
            Assert.Equal(seeded.Contains(recipe), !first.SequenceEqual(Heights(planet)));
        }
    }

    [Fact]
    public void PlayWithPlanetAddsItsSecondNoiseOnlyWhenOneIsChosen()
    {
        Host.Reset();
        GameObject planet = Planet(typeof(PlayWithPlanet), 100f);
        PlayWithPlanet play = planet.GetComponent<PlayWithPlanet>();
        play.nCombiner = NoiseCombiner.Add;
        planet.SetActive(true);
        Host.Frame();
        float[] alone = Heights(planet);

        play.n2 = Noise2Type.Const;
        play.n2ConstValue = 2f;
        Rebuild(planet, 1);
        float[] added = Heights(planet);
        for (int i = 0; i < alone.Length; i++) Assert.InRange(added[i] - alone[i], 1.999f, 2.001f);
    }

    [Fact]
    public void PlayWithPlanetBlendsWithNoSecondNoiseAndModifiesItsConstants()
    {
        Host.Reset();
        GameObject planet = Planet(typeof(PlayWithPlanet), 100f);
        PlayWithPlanet play = planet.GetComponent<PlayWithPlanet>();
        planet.SetActive(true);
        Host.Frame();
        float[] alone = Heights(planet);

        // No second noise is a 0 that the control noise blends the first one towards.
        play.noiseSelector = NoiseSelector.Blend;
        play.nC = NoiseCType.Perlin;
        Rebuild(planet, 1);
        float[] blended = Heights(planet);
        for (int i = 0; i < alone.Length; i++) Assert.InRange(blended[i], Mathf.Min(alone[i], 100f) - 0.001f, Mathf.Max(alone[i], 100f) + 0.001f);

        // The modifiers take the constants: a control of |-1| blends all the way to the inverted 2.
        play.n2 = Noise2Type.Const;
        play.n2ConstValue = 2f;
        play.n2Modifier = Noise2Modifier.Invert;
        play.nC = NoiseCType.Const;
        play.nCConstValue = -1f;
        play.nCModifier = NoiseCModifier.Abs;
        Rebuild(planet, 1);
        Assert.All(Heights(planet), h => Assert.Equal(98f, h, 3));
    }

    [Fact]
    public void NearestPlanetIsTheOneWhoseSurfaceIsNearest()
    {
        Host.Reset();
        GameObject big = Planet(typeof(FlatPlanet), 100f, typeof(PlanetGravSource));
        GameObject small = Planet(typeof(FlatPlanet), 5f, typeof(PlanetGravSource));
        small.transform.position = new Vector3(0f, 150f, 0f);
        big.SetActive(true);
        small.SetActive(true);
        Host.Frame();

        // The small planet's centre is nearer (38 against 112), the big one's surface nearer (11.5 against 32.5).
        Vector3 point = new Vector3(0f, 112f, 0f);
        Assert.Same(big.GetComponent<PlanetInstance>(), PlanetInstance.FindNearestPlanetInstance(point));
        Assert.Same(big.GetComponent<PlanetGravSource>(), CustoGravSource.FindNearestGravSource(point));
        Assert.Same(small.GetComponent<PlanetGravSource>(), CustoGravSource.FindNearestGravSource(new Vector3(0f, 140f, 0f)));
    }

    [Fact]
    public void GeneratorsRebuildTheirMeshesWhenThePlanetChanges()
    {
        // Cube faces: (d+1)^2 vertices and a strip of 2d^2+3d-1 indices, which the mesh holds as 2d^2 triangles.
        GeneratorRebuilds(typeof(PlanetCubeMappedGenerator), 6, "Face:Zpos", 17 * 17, 16 * 16 * 2 * 3);
        Host.Reset();
        PlanetInstance instance = Planet(typeof(FlatPlanet), 100f).GetComponent<PlanetInstance>();
        instance.gameObject.SetActive(true);
        Host.Frame();
        Assert.Equal(2 * 16 * 16 + 3 * 16 - 1, new CubeFace(CubeFaceType.Xneg, instance, 16).GetTriangles().Length);

        // Sliced: 8 by 3 points, two triangles a cell. Flat: 2 centres and 2 points a step, 4 triangles a step.
        GeneratorRebuilds(typeof(PlanetSlicedGenerator), 16, "Slice: 0", 8 * 3, 7 * 2 * 2 * 3);
        GeneratorRebuilds(typeof(PlanetSlicedFlatGenerator), 16, "Slice: 0", 2 * 8 + 2, 2 * 2 * 8 * 3);
        // Shu style: the steps round a radius-100 planet at 0.5 apart, rounded to a multiple of the 16 slices.
        int steps = MathHelpers.NearestMultipleOfOver((int)(100f * 2f * Mathf.PI / 0.5f), 16) / 16;
        GeneratorRebuilds(typeof(PlanetSlicedShuStyleGenerator), 16, "Slice: 0", 4 * (steps + 1) + 1, 5 * steps * 3);
    }

    static void GeneratorRebuilds(Type generator, int pieces, string firstName, int vertices, int indices)
    {
        Host.Reset();
        GameObject planet = Planet(typeof(BeginnerPlanet01), 100f, generator);
        planet.SetActive(true);
        Host.Frames(10);
        Transform first = planet.transform.GetChild(0);
        Mesh mesh = first.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(pieces, planet.transform.childCount);
        Assert.Equal(firstName, first.name);
        Assert.Equal(vertices, mesh.vertices.Length);
        Assert.Equal(indices, mesh.triangles.Length);
        Assert.NotNull(first.GetComponent<MeshCollider>());

        // A change within genDelay (1 s) of the last build waits for it to pass, then is built; one after it is built.
        Rebuild(planet, 5);
        Host.Frames(10);
        Assert.Same(first, planet.transform.GetChild(0));
        Host.RunSeconds(1f);
        Assert.NotSame(first, planet.transform.GetChild(0));
        Rebuild(planet, 6);
        Host.Frames(10);
        Transform rebuilt = planet.transform.GetChild(0);
        Mesh after = rebuilt.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(pieces, planet.transform.childCount);
        Assert.NotSame(first, rebuilt);
        Assert.Equal(vertices, after.vertices.Length);
        Assert.Equal(indices, after.triangles.Length);
        Assert.NotEqual(mesh.vertices, after.vertices);
    }

    [Fact]
    public void ShuStyleGeneratorsDetailsStopWhereThePlanetChangesAgain()
    {
        Host.Reset();
        TestScene.Centre("RC_Rock", Host.NewPrefab("Rock"));
        GameObject planet = Planet(typeof(BeginnerPlanet01), 100f, typeof(PlanetSlicedShuStyleGenerator));
        PlanetSlicedShuStyleGenerator generator = planet.GetComponent<PlanetSlicedShuStyleGenerator>();
        // One row of rocks anywhere, on every 8th outer point: a build places one a frame.
        generator.detailRCName.Add("RC_Rock");
        generator.detailPerlinFreq.Add(1f);
        generator.detailPerlinThreshold.Add(-100f);
        generator.detailHeightOffsetMin.Add(0f);
        generator.detailHeightOffsetMax.Add(0f);
        generator.detailVertStep.Add(8);
        generator.detailFlattnessSensitivity.Add(0f);
        generator.detailUnderwater.Add(WaterPlacementType.Anywhere);
        generator.detailOrientToSurface.Add(false);
        generator.detailRows.Add(1);
        generator.detailRowOffset.Add(0f);
        planet.SetActive(true);
        Host.RunSeconds(1.5f);
        Rebuild(planet, 6);
        int placed = UnityEngine.Object.FindObjectsOfType<RecycleableItem>().Length;
        Host.RunSeconds(5f);

        // 1264 outer points round a radius-100 planet; the first build placed part of its rocks, the second all.
        Assert.InRange(placed, 1, 1264 / 8 - 1);
        Assert.Equal(placed + 1264 / 8, UnityEngine.Object.FindObjectsOfType<RecycleableItem>().Length);
    }

    [Fact]
    public void SlicedGeneratorsPlantGrassOnTheirSlices()
    {
        Host.Reset();
        GameObject grass = Host.NewPrefab("Grass");
        grass.AddComponent<MeshFilter>();
        grass.AddComponent<MeshRenderer>();
        grass.AddComponent<GrassTuff>();
        GameObject flat = Planet(typeof(BeginnerPlanet01), 100f, typeof(PlanetSlicedFlatGenerator));
        flat.GetComponent<PlanetSlicedFlatGenerator>().grassPrefab = grass;
        GameObject sliced = Planet(typeof(BeginnerPlanet01), 100f, typeof(PlanetSlicedGenerator));
        sliced.GetComponent<PlanetSlicedGenerator>().grassPrefab = grass;
        flat.SetActive(true);
        sliced.SetActive(true);
        Host.Frames(2);

        // Flat: from vertex 2 every 8th of 18; sliced: from vertex 1 every 3rd of 24. The flat one builds the
        // prefab's tuft mesh first.
        Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(2, flat.transform.GetChild(i).childCount));
        Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(8, sliced.transform.GetChild(i).childCount));
        Assert.NotEmpty(flat.transform.GetChild(3).GetChild(1).GetComponent<MeshFilter>().sharedMesh.vertices);
    }
}
