using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Like the horizontal version, but measured along this folk's up vector and driving the
	/// vertical control.
	/// </summary>
	[ActionCategory(ActionCategory.Character)]
	[Tooltip("Sets input on Folk.")]
	public class FolkVerticalInputTowardFolk : FsmStateAction
	{
		[Tooltip("The folk to apply input on.")]
		public FsmOwnerDefault myFolk;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The target folk.")]
		public FsmGameObject targetFolk;
		
		public FsmFloat stickValueMin;
		
		public FsmFloat stickValueMax;
		
		public FsmFloat distanceMin;
		
		public FsmFloat distanceMax;
		
		Folk myF;
		Folk targetF;
		
		public FsmFloat targetStickAddition;
				
		public FolkVerticalInputTowardFolk()
		{
		}
		
		public override void OnEnter()
		{	
			// With no target the action ends at once and never steers.
			if(targetFolk.Value == null)
			{
				Finish();
				return;
			}

			myF = Fsm.GetOwnerDefaultTarget(myFolk).GetComponent<Folk>();
			targetF = targetFolk.Value.GetComponent<Folk>();
		}
		
		public override void OnUpdate()
		{	
			if(targetF != null && myF != null && myF.MyTransform != null && targetF.MyTransform != null)
			{
				// how many kms are the two folk from each other?
				float distanceBetweenFolk = Vector3.Dot(targetF.MyTransform.position - myF.MyTransform.position, myF.LastUpVector);
				
				// where does that value map onto our stick value?
				float newStickValue = Mathf.Lerp(stickValueMin.Value, stickValueMax.Value, Mathf.InverseLerp(distanceMin.Value, distanceMax.Value, Mathf.Abs(distanceBetweenFolk)));
				
				// sign it
				newStickValue *= Mathf.Sign(distanceBetweenFolk);
				
				// add in other folk's stick value as necessary
				newStickValue += targetStickAddition.Value * targetF.Control_VerticalAxis;
				
				// clamp it to normal values
				newStickValue = Mathf.Clamp(newStickValue, -1f, +1f);

				// The clamp keeps the value within -1..1 after the target's stick is added.
				myF.Control_VerticalAxis = newStickValue;
			}
		}
	}
}
