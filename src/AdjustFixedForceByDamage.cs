/*
 * Scales a ConstantlyAppliedForce down as a SimpleDamage's health falls, using components on the
 * same object when none are assigned. The force read at Start is kept as the full-health value.
 */
using UnityEngine;

public class AdjustFixedForceByDamage : MonoBehaviour
{
    public SimpleDamage simpleDamage;
    public ConstantlyAppliedForce constantlyAppliedForce;
    public float forcePercentMin = 0.0f;

    private float lastHealth;
    private Vector3 forceMax;

    // Use this for initialization
    void Start()
    {
        if (simpleDamage == null)
        {
            simpleDamage = GetComponent<SimpleDamage>();
        }

        if (constantlyAppliedForce == null)
        {
            constantlyAppliedForce = GetComponent<ConstantlyAppliedForce>();
        }

        if (constantlyAppliedForce != null)
        {
            forceMax = constantlyAppliedForce.force;
        }

        if (simpleDamage != null)
        {
            lastHealth = simpleDamage.HealthPercentage;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (simpleDamage != null && constantlyAppliedForce != null && lastHealth != simpleDamage.HealthPercentage)
        {
            // The force is always derived from that stored value, not the current one, so repeated
            // changes don't compound. Example: forcePercentMin 0.2 and health 0.5 give 0.6 of the
            // full force, and health 0 gives 0.2.
            float healthRatio = Mathf.Lerp(forcePercentMin, 1, simpleDamage.HealthPercentage);

            constantlyAppliedForce.force = forceMax * healthRatio;

            lastHealth = simpleDamage.HealthPercentage;
        }
    }
}
