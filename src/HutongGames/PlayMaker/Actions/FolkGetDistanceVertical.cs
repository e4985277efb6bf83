/*
 * Reads, once on state entry, the signed distance of the target folk from the owner folk along the
 * owner's last up vector, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Returns the vertical distance between folk. Can be -ve or +ve.")]
	public class FolkGetDistanceVertical : FsmStateAction
	{
		[Tooltip("The first folk.")]
		public FsmOwnerDefault myFolk;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The target folk.")]
		public FsmGameObject targetFolk;
		
		[UIHint (UIHint.Variable)]
		public FsmFloat distanceVert;

				
		public FolkGetDistanceVertical()
		{
		}
		
		public override void OnEnter()
		{	
			Folk myF = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			Folk targetF = targetFolk.Value.GetComponent<Folk>();
			
			// The dot product projects the offset onto the up vector. A target 5 units above along
			// a unit up vector gives +5, and one below gives a negative value.
			distanceVert.Value = Vector3.Dot(targetF.MyTransform.position - myF.MyTransform.position, myF.LastUpVector);
			
			Finish();
		}
	}
}
