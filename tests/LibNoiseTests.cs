using System;
using System.IO;
using LibNoise.Unity;
using LibNoise.Unity.Generator;
using LibNoise.Unity.Operator;
using leaves;
using Xunit;

// The noise stand-in the planets are shaped with, and the game's noise-graph definitions built on it.
public class LibNoiseTests
{
    [Fact]
    public void PerlinVariesSmoothlyInSpaceAndWithItsSeedWithinItsRange()
    {
        foreach (QualityMode quality in Enum.GetValues(typeof(QualityMode)))
        {
            Perlin noise = new Perlin(0.5, 2, 0.5, 1, 7, quality);
            Perlin sameSeed = new Perlin(0.5, 2, 0.5, 1, 7, quality);
            Perlin otherSeed = new Perlin(0.5, 2, 0.5, 1, 8, quality);
            Perlin octaves = new Perlin(0.5, 2, 0.5, 3, 7, quality);
            double low = 0, high = 0, seedDifference = 0, octaveDifference = 0;
            for (int i = 0; i < 4000; i++)
            {
                double x = i * 0.0137, y = i * 0.0071 - 9, z = 3 - i * 0.0053;
                double v = noise.GetValue(x, y, z);
                Assert.Equal(v, sameSeed.GetValue(x, y, z));
                Assert.InRange(v, -1, 1);
                Assert.InRange(octaves.GetValue(x, y, z), -1.75, 1.75);
                Assert.True(Math.Abs(noise.GetValue(x + 0.001, y, z) - v) < 0.01);
                low = Math.Min(low, v);
                high = Math.Max(high, v);
                seedDifference = Math.Max(seedDifference, Math.Abs(otherSeed.GetValue(x, y, z) - v));
                octaveDifference = Math.Max(octaveDifference, Math.Abs(octaves.GetValue(x, y, z) - v));
            }
            Assert.True(high - low > 0.7, quality + ": spans " + low + ".." + high);
            Assert.True(seedDifference > 0.5, quality + ": another seed differs by " + seedDifference);
            Assert.True(octaveDifference > 0.2, quality + ": octaves add " + octaveDifference);
        }
    }

    [Fact]
    public void CellularAndRidgedNoiseStayInTheirRanges()
    {
        Voronoi cells = new Voronoi(1, 2, 3, false);
        Voronoi withDistance = new Voronoi(1, 2, 3, true);
        RidgedMultifractal ridges = new RidgedMultifractal(1, 2, 4, 3, QualityMode.High);
        int sameAsNeighbour = 0, distanceChanges = 0;
        double low = 0, high = 0;
        for (int i = 0; i < 2000; i++)
        {
            double x = i * 0.031, y = 1 - i * 0.017, z = i * 0.007;
            double v = cells.GetValue(x, y, z);
            Assert.InRange(v, -2, 2);
            Assert.InRange(withDistance.GetValue(x, y, z), -3, 3);
            Assert.InRange(ridges.GetValue(x, y, z), -1, 1);
            low = Math.Min(low, v);
            high = Math.Max(high, v);
            if (cells.GetValue(x + 0.001, y, z) == v) sameAsNeighbour++;
            if (withDistance.GetValue(x + 0.001, y, z) != withDistance.GetValue(x, y, z)) distanceChanges++;
        }
        // One value a cell: near points almost always share it; the distance varies inside a cell.
        Assert.True(sameAsNeighbour > 1950);
        Assert.True(distanceChanges > 1950);
        Assert.True(high - low > 2);
    }

    [Fact]
    public void OperatorsCombineTheirSourcesAsNamed()
    {
        Const half = new Const(0.5);
        Const quarterBelow = new Const(-0.25);
        Assert.Equal(0.25, new Add(half, quarterBelow).GetValue(1, 2, 3));
        Assert.Equal(-0.125, new Multiply(half, quarterBelow).GetValue(1, 2, 3));
        Assert.Equal(0.5, new Max(half, quarterBelow).GetValue(1, 2, 3));
        Assert.Equal(-0.25, new Min(half, quarterBelow).GetValue(1, 2, 3));
        Assert.Equal(2, new Power(new Const(4), half).GetValue(1, 2, 3));
        Assert.Equal(2.5, new ScaleBias(3, 1, half).GetValue(1, 2, 3));
        Assert.Equal(0.25, new Abs(quarterBelow).GetValue(1, 2, 3));
        Assert.Equal(-0.5, new Invert(half).GetValue(1, 2, 3));
        Assert.Equal(0.3, new Clamp(0, 0.3, half).GetValue(1, 2, 3));
        Assert.Equal(-0.5, new Exponent(2, new Const(0)).GetValue(1, 2, 3));

        // The controller runs from the left source at -1 to the right one at 1.
        Assert.Equal(0.5, new Blend(half, quarterBelow, new Const(-1)).GetValue(1, 2, 3));
        Assert.Equal(0.125, new Blend(half, quarterBelow, new Const(0)).GetValue(1, 2, 3));
        Select select = new Select(half, quarterBelow, new Const(0.2));
        select.Minimum = 0;
        select.Maximum = 1;
        Assert.Equal(-0.25, select.GetValue(1, 2, 3));
        select.Minimum = 0.5;
        Assert.Equal(0.5, select.GetValue(1, 2, 3));
        select.FallOff = 0.3;
        Assert.InRange(select.GetValue(1, 2, 3), -0.25, 0.5);

        Perlin perlin = new Perlin();
        Assert.Equal(perlin.GetValue(2, 6, -4), new Scale(2, 3, 4, perlin).GetValue(1, 2, -1));
    }

    [Fact]
    public void DefaultPlanetDefinitionMakesNoiseThatSurvivesSaveAndLoad()
    {
        PlanetDefinition definition = new PlanetDefinition();
        double[] values = Sample(definition);
        foreach (double v in values) Assert.InRange(v, -1.5, 1.5);
        Assert.True(values[0] != values[25] && values[25] != values[49]);

        string folder = Directory.CreateTempSubdirectory().FullName;
        string before = Directory.GetCurrentDirectory();
        try
        {
            Directory.SetCurrentDirectory(folder);
            Directory.CreateDirectory("Planets/test");
            definition.Save("test");
            PlanetDefinition loaded = PlanetDefinition.Load("test");
            Assert.Equal(values, Sample(loaded));

            ((PerlinDefn)((BlendDefn)loaded.noiseModuleDef).LeftHandModule).seed = 5;
            Assert.NotEqual(values, Sample(loaded));
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
            Directory.Delete(folder, true);
        }
    }

    // The definition's noise at points round the default planet's surface (radius 25).
    static double[] Sample(PlanetDefinition definition)
    {
        ModuleBase module = definition.noiseModuleDef.CreateModule();
        double[] values = new double[50];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = module.GetValue(25 * Math.Cos(i * 0.1), 25 * Math.Sin(i * 0.1), 3);
        }
        return values;
    }
}
