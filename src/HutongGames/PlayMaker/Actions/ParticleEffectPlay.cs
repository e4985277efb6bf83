/*
 * Starts the ParticleSystem found on the owner object once on state entry and finishes
 * immediately. The component is fetched again on every entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Trigger a particle effect.")]
	[ActionCategory(ActionCategory.ScriptControl)]
	public class ParticleEffectPlay : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Game Object containing a particle system.")]
		[CheckForComponentAttribute(typeof(ParticleSystem))]
		public FsmOwnerDefault particleSystemObj;
    
		ParticleSystem p;
    
		public override void OnEnter()
		{
            p = Fsm.GetOwnerDefaultTarget(particleSystemObj).GetComponent<ParticleSystem>();
            p.Play();
            
            Finish();
		}
    	}
}
