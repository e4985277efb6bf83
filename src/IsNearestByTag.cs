/*
 * Condition that is true when the actor in roleToConsider is the entity carrying expectedTag that
 * lies closest to the actor in roleRelativeTo.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Conditions/Is Nearest by Tag")]		// Main Root is "Ganesha" is defined elsewhere
public class IsNearestByTag : Condition {
	public string roleRelativeTo = "me";
	public string roleToConsider = "other";
	public string expectedTag = "atagsanshash";
	
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		bool hasTag = false;
		foreach (string s in actors[roleToConsider].tags) {
			if (s==expectedTag) {
				hasTag = true;
			}
		}
		// An actor without the tag could never be the nearest tagged entity, so this throws
		// instead of returning false.
		if (!hasTag) {
			throw new System.Exception("The actor in that role does not have the indicated tag." +
				" This is likely a logic error in your conditions. Check that you know what " +
				"you're doing, foo'.");
		}
		
		// okay now we know it's valid.
		
		float minDistance = 0f;
		int minIndex = -1;
		List<Entity> matchingEntities = Entity.GetEntitiesByTag(expectedTag);
		
		
		for (int i=0; i<matchingEntities.Count; i++) {
			float newDistance = (
				matchingEntities[i].gameObject.transform.position - 
				actors[roleRelativeTo].gameObject.transform.position).magnitude;
			// A minIndex of -1 means no candidate yet. On ties the earlier entity is kept, because
			// only a strictly smaller distance replaces it.
			if ((minIndex==-1) || (minDistance>newDistance)) {
				minIndex = i;
				minDistance = newDistance;
			}
		}
		return actors[roleToConsider] == matchingEntities[minIndex];
	}
}
