// Stand-in for UnityEngine.Ray (Unity 4 API): a half-line from an origin along a unit direction.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Ray
    {
        private Vector3 start;
        private Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            start = origin;
            dir = direction.normalized;
        }

        public Vector3 origin
        {
            get { return start; }
            set { start = value; }
        }

        // Always unit length (zero if set from a zero vector).
        public Vector3 direction
        {
            get { return dir; }
            set { dir = value.normalized; }
        }

        public Vector3 GetPoint(float distance) { return start + dir * distance; }

        public override string ToString() { return "Origin: " + start + ", Dir: " + dir; }
    }
}
