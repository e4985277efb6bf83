/*
 * Leaf node that stores Perlin noise settings and turns them into a fresh LibNoise Perlin
 * generator on each CreateModule call. It takes no inputs and exposes no connections.
 */
using System;
using UnityEngine;

namespace leaves
{
    [System.Serializable]
    public class PerlinDefn : ModuleDefn
    {
        public int seed;
        public LibNoise.Unity.QualityMode qualityMode;
        /// <summary>
        /// Each octave multiplies frequency by lacunarity and amplitude by persistence, so with
        /// these defaults the second octave samples at 0.75 with half the weight.
        /// </summary>
        public float frequency = 0.5f;
        public float lacunarity = 1.5f;
        public float persistence = 0.5f;
        public int octaves = 2;

        /// <summary>
        /// Settings are read at call time, so later edits affect only modules created afterwards.
        /// </summary>
        public override LibNoise.Unity.ModuleBase CreateModule()
        {
            return new LibNoise.Unity.Generator.Perlin(
                frequency, lacunarity, persistence, octaves, seed,
                qualityMode);
        }

        /// <summary>
        /// The empty arrays and zero counts match the validity checks, which reject everything;
        /// both Make calls always throw.
        /// </summary>
        public override GraphNode[] GetInConnections()
        {
            return new GraphNode[0];
        }

        public override GraphNode[] GetOutConnections()
        {
            return new GraphNode[0];
        }

        public override void MakeInConnection(int index, GraphNode connection)
        {
            throw new InvalidConnectionIndexException();
        }

        public override void MakeOutConnection(int index, GraphNode connection)
        {
            throw new InvalidConnectionIndexException();
        }

        public override bool IsValidInConnection(int index, GraphNode connection)
        {
            return false;
        }

        public override bool IsValidOutConnection(int index, GraphNode connection)
        {
            return false;
        }

        public override int InConnectionCount
        {
            get { return 0;  }
        }

        public override int OutConnectionCount
        {
            get { return 0; }
        }

        public override string Title
        {
            get { return "perlin (gen)"; }
        }
    }
}
