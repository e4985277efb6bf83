/*
 * Looks up the Folk on the owner object and passes the given properties name to its
 * ChangeProperties once on entry, then finishes straight away.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
	[Tooltip("Changes the properties for a Folk.")]
    public class FolkChangeProperties : FsmStateAction {
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;

		[Tooltip("The name of the new properties.")]
		public FsmString newProperties;
		
		public override void OnEnter() {
			var go = Fsm.GetOwnerDefaultTarget(myFolk);
			Folk folk = go.GetComponent<Folk>();
			folk.ChangeProperties(newProperties.Value);
			Finish();
		}
	}
}
