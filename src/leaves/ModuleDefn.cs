/*
 * Abstract base for serializable graph nodes, each describing one LibNoise module and its inputs.
 * Subclasses build the live module in CreateModule, usually by building their input definitions
 * first, and report their slots through the connection members. IsComplete defaults to true for
 * nodes with nothing to connect, and myGUID gets a fresh value for each instance at construction.
 */
using System;
using UnityEngine;

namespace leaves
{
    /// <summary>
    /// Base class for the serializable structures that define nodes for world
    /// building. Represents pairins between node type and data.
    /// </summary>
    [System.Serializable]
    public abstract class ModuleDefn : GraphNode
    {
		public System.Guid myGUID = System.Guid.NewGuid();
		
        public virtual bool IsComplete
        {
            get
            {
                return true;
            }
        }

        public abstract LibNoise.Unity.ModuleBase CreateModule();

        public abstract GraphNode[] GetInConnections();

        public abstract GraphNode[] GetOutConnections();

        public abstract void MakeInConnection(int index, GraphNode connection);

        public abstract void MakeOutConnection(int index, GraphNode connection);

        public abstract bool IsValidInConnection(int index, GraphNode connection);

        public abstract bool IsValidOutConnection(int index, GraphNode connection);

        public abstract int InConnectionCount
        {
            get;
        }

        public abstract int OutConnectionCount
        {
            get;
        }

        public abstract string Title
        {
            get;
        }
    }
}
