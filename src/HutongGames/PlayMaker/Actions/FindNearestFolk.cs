/*
 * Searches Folk.MasterFolkList for the folk closest to the owner object. It stores that folk's
 * GameObject in foundFolk and sends foundFolkEvent, or sends didNotFindFolkEvent when there is no
 * candidate, then finishes in the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
	[Tooltip("Find the nearest Folk to the given one.")]
    public class FindNearestFolk : FsmStateAction {
		[Tooltip("The given object to search from, presumbed to be a folk.")]
		public FsmOwnerDefault sourceObject;

		[Tooltip("The Folk that was found.")]
		[UIHint(UIHint.Variable)]
		public FsmGameObject foundFolk;
		
		[Tooltip("Event sent if we found a folk.")]
		public FsmEvent foundFolkEvent;

		[Tooltip("Event sent if we did not find a folk.")]
		public FsmEvent didNotFindFolkEvent;

		public override void OnEnter() {
			Transform sourceObjTransform = Fsm.GetOwnerDefaultTarget(sourceObject).transform;
			
			// -1 marks that no candidate has been seen yet, so the first eligible folk is taken
			// whatever its distance.
			int nearestIndex = -1;
			float nearestDist = 0f;
			for (int i = 0; i < Folk.MasterFolkList.Count; i++) {
				Folk folk = Folk.MasterFolkList[i];
				// The source's own folk is skipped by comparing transforms, and only folks whose
				// IsUpForSomeTag is true are counted.
				if (sourceObjTransform != folk.MyTransform && folk.IsUpForSomeTag) {
					float dist = (sourceObjTransform.position - folk.MyTransform.position).magnitude;
					// Strict less-than keeps the earlier list entry when two folks are equally
					// distant.
					if (nearestIndex == -1 || dist < nearestDist) {
						nearestIndex = i;
						nearestDist = dist;
					}
				}
			}
			
			if (nearestIndex == -1) {
				Fsm.Event(didNotFindFolkEvent);
			} else {
				if (foundFolk == null) {
					// this shouldn't happen
					Debug.LogError("Cannot assign to null FsmGameObject.");
				}
				foundFolk.Value = Folk.MasterFolkList[nearestIndex].gameObject;
				Fsm.Event(foundFolkEvent);
			}
			
			Finish();
		}
		
	}
}
