/*
 * Leaf part whose collider switches on only once growth passes 30% of the way from lifeStart to
 * full life.
 */
using UnityEngine;

public class TreeLeaves : TreePart {
    public Collider myCollider;

    public override void SetLifeMineInstant(float life) {
        base.SetLifeMineInstant(life);
        if (myCollider != null) {
            // For example, lifeStart 0.4 reaches t 0.3 at life 0.58.
            float t = Mathf.InverseLerp(lifeStart, 1.0f, life);
            if (t < 0.3f && myCollider.enabled) {
                myCollider.enabled = false;
            }
            else if (t >= 0.3f && !myCollider.enabled) {
                myCollider.enabled = true;
            }
        }
    }
}
