/*
 * Node describing a LibNoise Blend with three inputs, left, right and controller, each itself a
 * ModuleDefn. CreateModule builds the whole input tree recursively and yields null unless all
 * three definitions are set and each builds a module. GetInConnections exposes the inputs in fixed
 * slots 0 to 2.
 */
using System;
using UnityEngine;

namespace leaves
{
    /// <summary>
    /// Represents the Blend function in LibNoise and the inputs to it.
    /// </summary>
    [System.Serializable]
    public class BlendDefn : ModuleDefn
    {
        private ModuleDefn leftHandModule;
        private ModuleDefn rightHandModule;
        private ModuleDefn controllerModule;

        /// <summary>
        /// Checks only that the three inputs are assigned, not that they are complete themselves;
        /// CreateModule covers that through null child results.
        /// </summary>
        public override bool IsComplete
        {
            get
            {
                return leftHandModule != null && rightHandModule != null && controllerModule != null;
            }
        }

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

        public ModuleDefn ControllerModule
        {
            get
            {
                return controllerModule;
            }
            set
            {
                controllerModule = value;
            }
        }

        /// <summary>
        /// Each child is built before any result is checked, so every branch is built even when one
        /// of them fails.
        /// </summary>
        public override LibNoise.Unity.ModuleBase CreateModule()
        {
            if (IsComplete)
            {
                LibNoise.Unity.ModuleBase leftM = leftHandModule.CreateModule();
                LibNoise.Unity.ModuleBase rightM = rightHandModule.CreateModule();
                LibNoise.Unity.ModuleBase controllerM = controllerModule.CreateModule();

                if (leftM != null && rightM != null && controllerM != null)
                {
                    // Blend uses the controller's output to weight between the left and right
                    // modules at each point.
                    return new LibNoise.Unity.Operator.Blend(leftM, rightM, controllerM);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The slot order matches IsValidInConnection's range of 0 to 2, and unset inputs appear as
        /// null entries.
        /// </summary>
        public override GraphNode[] GetInConnections()
        {
            GraphNode[] connections = new GraphNode[3];
            connections[0] = leftHandModule;
            connections[1] = rightHandModule;
            connections[2] = controllerModule;
            return connections;
        }

        public override GraphNode[] GetOutConnections()
        {
            return new GraphNode[0];
        }

        /// <summary>
        /// Throws for every index, so inputs can be set only through the three properties.
        /// </summary>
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
            // Accepts any ModuleDefn for slots 0, 1 and 2.
            return connection is ModuleDefn && index > -1 && index < 3;
        }

        public override bool IsValidOutConnection(int index, GraphNode connection)
        {
            return connection is ModuleDefn && index == 0;
        }

        public override int InConnectionCount
        {
            get { return 3; }
        }

        public override int OutConnectionCount
        {
            get { return 0; }
        }

        public override string Title
        {
            get { return "blend (op)"; }
        }
    }
}
