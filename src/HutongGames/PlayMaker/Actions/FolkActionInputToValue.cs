/*
 * Writes actionValue into the owner's Folk Control_Charge on entry and, when everyFrame is true,
 * again on every update. The Folk found in OnEnter is cached for OnUpdate.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
	[Tooltip("Sets input on Folk.")]
    public class FolkActionInputToValue : FsmStateAction {
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;

		[Tooltip("The value to set our action command to.")]
		public FsmBool actionValue;

		[Tooltip("Do it every frame?.")]
		public FsmBool everyFrame;
		
		private Folk folk;
		
		public override void OnEnter() {
       		var go = Fsm.GetOwnerDefaultTarget(myFolk);
       		folk = go.GetComponent<Folk>();
			// With no Folk component on the owner, both writes are skipped quietly.
			if (folk != null) {
				folk.Control_Charge = actionValue.Value;
			}

			if (!everyFrame.Value) {
				Finish();
			}
		}

		public override void OnUpdate() {
			if (folk != null) {
				folk.Control_Charge = actionValue.Value;
			}
		}
	}
}
