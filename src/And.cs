using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Utility;

[AddComponentMenu("Ganesha - Conditions/And")]		// Main Root is "Ganesha" is defined elsewhere
public class And : Condition{	// type1
	public List<Condition> Children = new List<Condition>();
	
	public override void Start() {
		
	}
	/// <summary>
	/// An empty list gives true; &amp;&amp; stops evaluating children after the first false.
	/// </summary>
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		bool result = true;
		for (int i=0; i<Children.Count; i++) {
			result = result && Children[i].Evaluate(actors);
		}
		return result;
	}
	/// <summary>
	/// Syncs Children with direct child objects, one Condition each, then recurses into those kept.
	/// </summary>
	public override void EnsureChildrenAreCorrect() {
		// add new Conditions
		foreach (Transform child in transform) {
			Condition myCondition = child.gameObject.GetComponent<Condition>();
			if (myCondition!=null) {
				if (!Children.Contains(myCondition)) {
					Children.Add(myCondition);	// add it if it's not already there (i.e. new)
				}
			}
		}

		for (int i=0; i<Children.Count; i++) {
			if (Children[i] == null) {	// i.e. completely cut off
				Children.RemoveAt(i);
				// Steps back so the element shifted into slot i is checked.
				i--;
			}
			else if (Children[i].transform.parent!=transform) {
				Children.RemoveAt(i);
				i--;
			}
			else {
				Children[i].EnsureChildrenAreCorrect();
			}
		}
	}
}
