/*
 * Builds the default planet's noise graph, samples it at fifty points on a circle and checks the
 * values are bounded and not constant. It then saves the definition into a temporary working
 * folder, loads it back, and expects identical samples until one seed of the loaded graph is
 * changed. Sample builds a fresh module from the definition on every call, so a field changed on
 * the definition shows up in the next sample.
 */
using System;
using System.IO;
using LibNoise.Unity;
using leaves;
using Xunit;

// The game's noise-graph definitions of a planet, built on the noise stand-in.
public class LibNoiseTests
{
    [Fact]
    public void DefaultPlanetDefinitionMakesNoiseThatSurvivesSaveAndLoad()
    {
        PlanetDefinition definition = new PlanetDefinition();
        double[] values = Sample(definition);
        foreach (double v in values) Assert.InRange(v, -1.5, 1.5);
        // Comparing the first, middle and last samples catches a graph that gives one constant
        // value everywhere.
        Assert.True(values[0] != values[25] && values[25] != values[49]);

        // Save and Load take a bare name, so the working directory is moved to a fresh temporary
        // folder to hold the file. The finally block restores the directory before deleting the
        // folder.
        string folder = Directory.CreateTempSubdirectory().FullName;
        string before = Directory.GetCurrentDirectory();
        try
        {
            Directory.SetCurrentDirectory(folder);
            definition.Save("New Planet");
            PlanetDefinition loaded = PlanetDefinition.Load("New Planet");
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
            // Steps of 0.1 radian over fifty points cover 4.9 radians, under a full turn, so no
            // two points coincide. z stays at 3.
            values[i] = module.GetValue(25 * Math.Cos(i * 0.1), 25 * Math.Sin(i * 0.1), 3);
        }
        return values;
    }
}
