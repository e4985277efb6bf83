/*
 * Stops the ParticleSystem found on the owner object once on state entry, then finishes
 * immediately so the state can move on. The component is fetched again each time.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Stop a particle effect.")]
    [ActionCategory(ActionCategory.ScriptControl)]
    public class ParticleEffectStop : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Game Object containing a particle system.")]
        [CheckForComponentAttribute(typeof(ParticleSystem))]
        public FsmOwnerDefault particleSystemObj;
    
        ParticleSystem p;
    
        public override void OnEnter()
        {
            p = Fsm.GetOwnerDefaultTarget(particleSystemObj).GetComponent<ParticleSystem>();
            p.Stop();
            
            Finish();
        }
    }
}
