/*
 * Writes the given value into the owner folk's horizontal control once on state entry and finishes
 * immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkHorizontalInputToValue : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[Tooltip("The value to set our horizontal control to.")]
		public FsmFloat stickValue;
				
		public FolkHorizontalInputToValue()
		{
		}
		
		public override void OnEnter()
		{	
			Folk myF = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			myF.Control_HorizontalAxis = stickValue.Value;
				
			Finish();
		}
	}
}
