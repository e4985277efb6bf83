// Stand-in for UnityEngine.Plane (Unity 4 API): the plane Dot(normal, p) + distance = 0, normal of unit length.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public Plane(Vector3 inNormal, float d)
        {
            normal = inNormal.normalized;
            distance = d;
        }

        // Signed: positive on the side the normal points to.
        public float GetDistanceToPoint(Vector3 inPt) { return Vector3.Dot(normal, inPt) + distance; }

        public bool GetSide(Vector3 inPt) { return GetDistanceToPoint(inPt) > 0f; }

        // enter is the distance along the ray to the plane. False when the ray runs parallel (enter 0)
        // or the plane lies behind the origin (enter negative).
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = -GetDistanceToPoint(ray.origin) / along;
            return enter > 0f;
        }

        public override string ToString()
        {
            return "(normal:" + normal + ", distance:" + distance.ToString("F1", CultureInfo.InvariantCulture) + ")";
        }
    }
}
