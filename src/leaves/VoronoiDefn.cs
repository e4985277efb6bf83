/*
 * Leaf generator node for LibNoise Voronoi cells, with one output slot that can record a
 * downstream node; it has no inputs.
 */
using System;
using UnityEngine;

namespace leaves
{
    [System.Serializable]
    public class VoronoiDefn : ModuleDefn
    {
        /// <summary>
        /// When true, the generator adds each point's distance to its nearest seed point into the
        /// output.
        /// </summary>
        public bool distance;
        public int seed;
        public float frequency = 0.2f;
        public float displacement = 2.0f;
        /// <summary>
        /// Null until MakeOutConnection stores a node in slot 0.
        /// </summary>
        private GraphNode outConnection;

        public override LibNoise.Unity.ModuleBase CreateModule()
        {
            // Arguments are frequency, displacement, seed and the distance flag.
            return new LibNoise.Unity.Generator.Voronoi(frequency, displacement, seed, distance);
        }

        public override GraphNode[] GetInConnections()
        {
            return new GraphNode[0];
        }

        public override GraphNode[] GetOutConnections()
        {
            // Always one entry, which is null until a connection is made.
            return new GraphNode[] { outConnection };
        }

        public override void MakeInConnection(int index, GraphNode connection)
        {
            throw new InvalidConnectionIndexException();
        }

        public override void MakeOutConnection(int index, GraphNode connection)
        {
            // Slot 0 is the only slot, and a new connection replaces the previous one.
            if (index != 0)
                throw new InvalidConnectionIndexException();
            outConnection = connection;
        }

        public override bool IsValidInConnection(int index, GraphNode connection)
        {
            return false;
        }

        public override bool IsValidOutConnection(int index, GraphNode connection)
        {
            return connection is ModuleDefn && index == 0;
        }

        public override int InConnectionCount
        {
            get { return 0; }
        }

        public override int OutConnectionCount
        {
            get { return 1; }
        }

        public override string Title
        {
            get { return "voronoi (gen)"; }
        }
    }
}
