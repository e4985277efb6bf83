/*
 * Turns collision speed into damage on a SimpleDamage when contact starts and, if enabled, on
 * every frame of continued contact.
 */
using UnityEngine;

public class DamageOnImpact : MonoBehaviour
{
    public bool useCollisionStayAsWell;
    public SimpleDamage simpleDamage;
    public float forceMin = 10;
    public float forceMax = 100;
    public float damageMin = 0.1f;
    public float damageMax = 1.0f;

    void Start()
    {
        if (simpleDamage == null)
        {
            simpleDamage = GetComponent<SimpleDamage>();
        }
    }

    void OnCollisionEnter(Collision c)
    {
        DealWithCollision(c);
    }

    void OnCollisionStay(Collision c)
    {
        if (useCollisionStayAsWell)
        {
            DealWithCollision(c);
        }
    }

    void DealWithCollision(Collision c)
    {
        if (simpleDamage != null)
        {
            // Relative speed is capped at forceMax and must exceed forceMin. With the defaults,
            // speed 55 gives an InverseLerp of 0.5 and damage of 0.55, while speeds of 100 or more
            // deal 1.0.
            float magnitude = Mathf.Min(c.relativeVelocity.magnitude, forceMax);

            if (magnitude > forceMin)
            {
                float decidingValue = Mathf.Lerp(damageMin, damageMax, Mathf.InverseLerp(forceMin, forceMax, magnitude));

                simpleDamage.DoDamage(decidingValue);
            }
        }
    }
}
