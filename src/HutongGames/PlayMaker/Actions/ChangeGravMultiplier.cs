/*
 * Sets GravMultiplierBase on the Shu component of the chosen owner object to the given FSM float
 * once on entering the state, then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
	[Tooltip("Change the gravity multiplier on a Shu.")]
    public class ChangeGravMultiplier : FsmStateAction {
        [ObjectType(typeof(Shu))]
		[Tooltip("The Shu to change.")]
		public FsmOwnerDefault myShu;
		
		[Tooltip("The new multiplier.")]
		public FsmFloat newMultiplier;

		public override void OnEnter() {
			var go = Fsm.GetOwnerDefaultTarget(myShu);
			Shu shu = go.GetComponent<Shu>();
			shu.GravMultiplierBase = newMultiplier.Value;
			Finish();
		}
	}
}
