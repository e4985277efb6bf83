/*
 * Uses the same surface sampling as the 2D maker, but emits 3D BoxColliders 10 units deep on the
 * Terrain layer and logs how many it made. Segments are split differently: each step is compared
 * with the direction the current segment started in, so gentle curvature builds up until it
 * crosses the threshold.
 */
using UnityEngine;

public class World3DCollisionMaker : MonoBehaviour
{
    public void Make3DCollisionNow(WorldInstance wi)
    {
        int numColliders = 0;
        // 0.987 is the cosine of roughly 9 degrees, the most a segment may bend from its starting
        // direction before it is split.
        float mergeThresh = 0.987f; // LOWER THIS if we get too many colliders
        int subdivisionsCircle = 1000;
        Vector3 start = wi.SampleSurfacePointLocal(Vector3.up);
        Vector3 curr = wi.SampleSurfacePointLocal(Quaternion.Euler(0, 0, 360f / subdivisionsCircle) * Vector3.up);
        Vector3 end = start;
        Vector3 prevDir = (curr - start).normalized;
        for (int s = 2; s <= subdivisionsCircle; s++)
        {
            float angle = ((float)s / (float)subdivisionsCircle) * 360f;
            Vector3 direction = Quaternion.Euler(0, 0, angle) * Vector3.up;
            end = wi.SampleSurfacePointLocal(direction);
            
            // prevDir is the direction at the segment start, not at the last step, so it stays
            // fixed until a split.
            float dot = Vector3.Dot(prevDir, (end - curr).normalized);
            if (dot < mergeThresh)
            {
                // The segment ends at curr, the last sample before the bend, and the next segment
                // starts there with the new step's direction.
                MakeCollider(start, curr);
                numColliders++;
                prevDir = (end - curr).normalized;
                start = curr;
            }
            // Unlike the 2D version, curr always advances, so each step measures the newest pair
            // of adjacent samples.
            curr = end;
        }
        // Closes the loop, since sample 1000 is back at the start direction.
        MakeCollider(start, end);
        numColliders++;
        Debug.Log("Created " + numColliders + " colliders.");
    }

    void MakeCollider(Vector3 start, Vector3 end)
    {
        var empty = new GameObject("3D Collider");
        empty.transform.parent = transform;
        var boxCollider = empty.AddComponent<BoxCollider>();
        // The depth of 10 along z gives the collider thickness out of the XY plane.
        boxCollider.size = new Vector3((end - start).magnitude, 1, 10);
        boxCollider.center = new Vector3(0, -0.5f, 0);
        Vector3 halfway = (start + end) * 0.5f;
        Vector3 dist = end - start;
        float angle = Vector3.Angle(Vector3.left, dist);
        angle *= -Mathf.Sign(dist.y);
        empty.transform.rotation = Quaternion.Euler(0, 0, angle);
        empty.transform.position = halfway;

        // NameToLayer needs a layer named Terrain in the project's layer settings.
        empty.layer = LayerMask.NameToLayer("Terrain");
        empty.isStatic = true;
    }
}
