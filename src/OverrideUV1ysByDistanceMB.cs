/*
 * Producer that wraps the mesh maker built by another producer in a distance-based UV1 y override,
 * passing along its public range and origin.
 */
using UnityEngine;

    public class OverrideUV1ysByDistanceMB : MeshProducer {

        public MeshProducer source;

        public float distMin = 2.0f;
        public float distMax = 8.0f;

        public Vector3 fromPos = Vector3.zero;       

        public OverrideUV1ysByDistanceMB()
        {
        }

        public override MeshMaker CreateMeshMaker()
        {
            return new OverrideUV1ysByDistance(source.CreateMeshMaker(), fromPos, distMin, distMax);
        }
    }
