/*
 * Writes the given value into the owner folk's vertical control once on state entry and finishes
 * immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkVerticalInputToValue : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[Tooltip("The value to set our vertical control to.")]
		public FsmFloat stickValue;
				
		public FolkVerticalInputToValue()
		{
		}
		
		public override void OnEnter()
		{	
			Folk myF = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			myF.Control_VerticalAxis = stickValue.Value;
				
			Finish();
		}
	}
}
