/*
 * Each frame, once the owner folk's height above its world's water level drops below the max
 * height, sets its vertical control from 0 toward 1 as it nears the min height.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkVerticalSayAboveWater : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[Tooltip("The min height.")]
		public FsmFloat minHeight;
		
		public FsmFloat maxHeight;
		
		Folk myF;
				
		public FolkVerticalSayAboveWater()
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
			if(myF.LastNearestWorld == null)
			{
				return;
			}
			
			float distFromWater = myF.DistanceFromWorldCentre - myF.LastNearestWorld.terrainDescription.waterLevel;
			
			if(distFromWater < maxHeight.Value)
			{
				// The range runs from max to min. With min 2 and max 10, a height of 6 gives 0.5,
				// and 2 or lower clamps to 1.
				float final = Mathf.InverseLerp(maxHeight.Value, minHeight.Value, distFromWater);
				
				myF.Control_VerticalAxis = final;
			}
		}
	}
}
