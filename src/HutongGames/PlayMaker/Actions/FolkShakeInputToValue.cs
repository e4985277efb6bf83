/*
 * Sets the owner folk's shake control to the given bool on entry. When every-frame is on, it keeps
 * rewriting the value on each update while the state runs.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkShakeInputToValue : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[Tooltip("The value to set our action command to.")]
		public FsmBool actionValue;
		
		[Tooltip("Do it every frame?.")]
		public FsmBool everyFrame;
				
		Folk folk;
		
		public FolkShakeInputToValue()
		{
		}
		
		public override void OnEnter()
		{	
			folk = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			
			if(folk != null)
			{
				folk.Control_Shake = actionValue.Value;
			}
			
			// Without every-frame the action finishes here, so OnUpdate does not run.
			if(!everyFrame.Value)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			if(folk != null)
			{
				folk.Control_Shake = actionValue.Value;
			}
		}
	}
}
