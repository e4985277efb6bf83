/*
 * Node describing a LibNoise Multiply of two input definitions. CreateModule builds each input's
 * module and combines them into one whose output at any point is the product of the two inputs'
 * outputs.
 */
using System;
using UnityEngine;

namespace leaves
{
    [System.Serializable]
    public class MultiplyDefn : ModuleDefn
    {
        /// <summary>
        /// Both inputs must be set before CreateModule; there is no IsComplete override, so the
        /// inherited true applies even when they are null.
        /// </summary>
        private ModuleDefn leftHandModule;
        private ModuleDefn rightHandModule;

        public ModuleDefn LeftHandModule
        {
            get
            {
                return leftHandModule;
            }
            set
            {
                leftHandModule = value;
            }
        }

        public ModuleDefn RightHandModule
        {
            get
            {
                return rightHandModule;
            }
            set
            {
                rightHandModule = value;
            }
        }

        /// <summary>
        /// Inputs are built in order, left then right, and a null definition fails with
        /// NullReferenceException; a child that returns null is passed to Multiply unchecked.
        /// </summary>
        public override LibNoise.Unity.ModuleBase CreateModule()
        {
            LibNoise.Unity.ModuleBase leftM = leftHandModule.CreateModule();
            LibNoise.Unity.ModuleBase rightM = rightHandModule.CreateModule();
            // For example, outputs of 0.5 and -0.4 at a point give -0.2.
            return new LibNoise.Unity.Operator.Multiply(leftM, rightM);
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
