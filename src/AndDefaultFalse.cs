using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Utility;


[AddComponentMenu("Ganesha - Conditions/And (Default False)")]		// Main Root is "Ganesha" is defined elsewhere
public class AndDefaultFalse: And {	// type1
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		// An empty list gives false here, where And returns true.
		if (Children.Count==0) {
			return false;
		}
		else {
			return base.InternalEvaluate(actors);
		}
	}
}
