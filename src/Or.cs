/*
 * Condition that reuses the child list and child upkeep from And but combines the children with
 * OR.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Utility;


[AddComponentMenu("Ganesha - Conditions/Or")]		// Main Root is "Ganesha" is defined elsewhere
public class Or : And {	// type1
	
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		// With no children the result stays true. Once a child is true, || skips evaluating the
		// remaining children.
		bool result = true;
		if (Children.Count>0) {
			result = Children[0].Evaluate(actors);
			for (int i=1; i<Children.Count; i++) {
				result = result || Children[i].Evaluate(actors);
			}

		}
		return result;
	}
}
