/*
 * Plays a particle system once, at the damaged object's position, when its health drops to or
 * below damageThreshold. OnStartUp re-arms it for each reuse.
 */
using UnityEngine;

public class ParticleEffectOnDamageThreshold : StartUpShutDownBehaviour
{
    public ParticleSystem theParticleSystem;
    private Transform particleTransform;
    public float damageThreshold = 0.5f;
    public SimpleDamage simpleDamage;
 
    // Use this for initialization
    public override void OnStartUp(RecycleableItem ri, int seed)
    {
        base.OnStartUp(ri, seed);
        particleTransform = theParticleSystem.transform;
        triggered = false;
    }

    private bool triggered;
     
    // Update is called once per frame
    void Update()
    {
        if (triggered)
        {
            return;
        }

        // particleTransform is null until OnStartUp has run, so Update stays idle before startup.
        if (particleTransform == null)
        {
            return;
        }
        
        if (simpleDamage.HealthPercentage <= damageThreshold)
        {
            particleTransform.position = simpleDamage.MyTransform.position;
            theParticleSystem.Play();
            triggered = true;
        }
    }
}
