/*
 * Builds 2D colliders around a world by sampling its surface in 1000 directions in the XY plane.
 * Runs of samples that continue in nearly the same direction are merged into one straight segment.
 * Each segment becomes a child object with a one-unit-thick BoxCollider2D.
 */
using UnityEngine;

public class World2DCollisionMaker : MonoBehaviour
{
    public void Make2DCollisionNow(WorldInstance wi)
    {
        // This is a cosine threshold: a turn of more than about 0.8 degrees between the compared
        // directions ends the segment.
        float mergeThresh = 0.9999f;
        int subdivisionsCircle = 1000;
        Vector3 prev = wi.SampleSurfacePointLocal(Vector3.up);
        // 1000 samples around the circle at 0.36° apart.
        Vector3 curr = wi.SampleSurfacePointLocal(Quaternion.Euler(0, 0, 360f / subdivisionsCircle) * Vector3.up);
        Vector3 end = prev;
        // Sample s lies at s × 0.36 degrees, so s = 1000 is back at Vector3.up and the outline
        // closes.
        for (int s = 2; s <= subdivisionsCircle; s++)
        {
            float angle = ((float)s / (float)subdivisionsCircle) * 360f;
            Vector3 direction = Quaternion.Euler(0, 0, angle) * Vector3.up;
            end = wi.SampleSurfacePointLocal(direction);
            float dot = Vector3.Dot((curr - prev).normalized, (end - curr).normalized);
            // While the direction stays within the threshold, prev and curr are kept and only end
            // moves on. The next sample is then measured against the same pair.
            if (dot < mergeThresh)
            {
                MakeCollider(prev, curr);
                prev = curr;
                curr = end;
            }
        }

        // Closes the outline from the last break point to the final sample.
        MakeCollider(prev, end);
    }

    void MakeCollider(Vector3 start, Vector3 end)
    {
        var empty = new GameObject("2D Collider");
        empty.transform.parent = transform;
        var boxCollider = empty.AddComponent<BoxCollider2D>();
        // The box is one unit thick and centred half a unit below its line, so one long face lies
        // on the segment.
        boxCollider.size = new Vector2((end - start).magnitude, 1 );
        boxCollider.center = new Vector2(0, -0.5f);
        Vector3 halfway = (start + end) * 0.5f;
        Vector3 dist = end - start;
        // Vector3.Angle is unsigned (0 to 180), so the sign of dist.y picks the rotation
        // direction. Mathf.Sign(0) is 1, so a flat segment such as dist (2,0,0) gives −180.
        float angle = Vector3.Angle(Vector3.left, dist);
        angle *= -Mathf.Sign(dist.y);
        empty.transform.rotation = Quaternion.Euler(0, 0, angle);
        empty.transform.position = halfway;

        empty.isStatic = true;
    }
}
