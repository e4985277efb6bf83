/*
 * Each frame, while the owner folk's distance off its world's surface is below the max height,
 * sets its vertical control from 0 toward 1 as it nears the min height. Above max the control is
 * left untouched.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkVerticalStayAboveTerrain : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[Tooltip("The min height.")]
		public FsmFloat minHeight;
		
		public FsmFloat maxHeight;
		
		Folk myF;
				
		public FolkVerticalStayAboveTerrain()
		{
		}
		
		public override void OnEnter()
		{	
			myF = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			
			if(myF == null)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{	
			if(myF.DistanceOffWorldSurface < maxHeight.Value)
			{
				float final = Mathf.InverseLerp(maxHeight.Value, minHeight.Value, myF.DistanceOffWorldSurface);
				
				myF.Control_VerticalAxis = final;
			}
		}
	}
}
