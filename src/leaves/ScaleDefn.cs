/*
 * Node wrapping one input definition in a LibNoise Scale operator, which multiplies the sampling
 * coordinates by X, Y and Z before reading the input. CreateModule builds the input first and then
 * wraps it.
 */
using System;
using UnityEngine;

namespace leaves
{
    [System.Serializable]
    public class ScaleDefn : ModuleDefn
    {
        /// <summary>
        /// Must be assigned before CreateModule; the inherited IsComplete returns true regardless.
        /// </summary>
        private ModuleDefn inputModuleDefn;

        public ModuleDefn InputModule
        {
            get
            {
                return inputModuleDefn;
            }
            set
            {
                inputModuleDefn = value;
            }
        }        

        /// <summary>
        /// X, Y and Z default to 0, so unless they are set every sample reads the input at the
        /// origin and the output is constant.
        /// </summary>
        public float X
        {
            get; set;
        }

        public float Y
        {
            get; set;
        }

        public float Z
        {
            get; set;
        }

        /// <summary>
        /// For example, an X of 2 makes the point x=3 read the input at x=6, compressing features
        /// along x.
        /// </summary>
        public override LibNoise.Unity.ModuleBase CreateModule()
        {
            LibNoise.Unity.ModuleBase inputModule = inputModuleDefn.CreateModule();
            return new LibNoise.Unity.Operator.Scale(X, Y, Z, inputModule);
        }

        public override GraphNode[] GetInConnections()
        {
            throw new System.NotImplementedException();
        }

        public override GraphNode[] GetOutConnections()
        {
            throw new System.NotImplementedException();
        }

        public override void MakeInConnection(int index, GraphNode connection)
        {
            throw new System.NotImplementedException();
        }

        public override void MakeOutConnection(int index, GraphNode connection)
        {
            throw new System.NotImplementedException();
        }

        public override bool IsValidInConnection(int index, GraphNode connection)
        {
            throw new System.NotImplementedException();
        }

        public override bool IsValidOutConnection(int index, GraphNode connection)
        {
            throw new System.NotImplementedException();
        }

        public override int InConnectionCount
        {
            get { throw new System.NotImplementedException(); }
        }

        public override int OutConnectionCount
        {
            get { throw new System.NotImplementedException(); }
        }

        public override string Title
        {
            get { throw new System.NotImplementedException(); }
        }
    }
}
