/*
 * Base condition: Evaluate runs the overridable InternalEvaluate and inverts its result when Not
 * is set, so subclasses only supply the raw test.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Utility;


public class Condition : MonoBehaviour{
	public bool Not = false;
	public virtual void Start() {
		
	}
	public bool Evaluate(Dictionary<string,Entity> actors) {
		return (Not ? !InternalEvaluate(actors) : InternalEvaluate(actors));
	}
	protected virtual bool InternalEvaluate(Dictionary<string,Entity> actors) {
		return false;
	}
	public virtual void EnsureChildrenAreCorrect() {
		
	}
}
