using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Pushes downward once the folk is above minHeight, reaching full strength at maxHeight.
	/// </summary>
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkVerticalSayBelowHeight : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[Tooltip("The min height.")]
		public FsmFloat minHeight;
		
		public FsmFloat maxHeight;
		
		Folk myF;
				
		public FolkVerticalSayBelowHeight()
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
			// At or below minHeight the stick is left alone.
			if(myF.DistanceOffWorldSurface > minHeight.Value)
			{
				// when it's lower than minHeight.Value (e.g. -2000000), then 
				// newHeight won't count as negative, so we have to add a minus
				float final = -Mathf.InverseLerp(minHeight.Value, maxHeight.Value, myF.DistanceOffWorldSurface);
				
				myF.Control_VerticalAxis = final;
			}
		}
	}
}
