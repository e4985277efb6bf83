/*
 * Copies the owner folk's horizontal control into an FSM float every frame. The folk is looked up
 * once on entry and cached for the updates.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Gets input from Folk.")]
	public class FolkGetHorizontalAxis : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[UIHint (UIHint.Variable)]
		[Tooltip("The value to set our horizontal control to.")]
		public FsmFloat stickValue;
	
		Folk folk = null;
				
		public FolkGetHorizontalAxis()
		{
		}
		
		public override void OnEnter()
		{	
			folk = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			// No Finish call is made, so the copy keeps running while the state is active.
			stickValue.Value = folk.Control_HorizontalAxis;
		}
	}
}
