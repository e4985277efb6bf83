/*
 * Condition that compares Lump.NumberOfBeatsInHeap with Value, using the operator chosen by
 * EvaluationType. For example, with GreaterThan and Value 2 it is true when the count is 3 and
 * false when it is 2.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Ganesha - Conditions/Beat Is in Heap")]		// Main Root is "Ganesha" is defined elsewhere
public class BeatsInHeap : Condition{	// type1
	public IntEvalType EvaluationType = IntEvalType.Equal;
	public int Value = 0;
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors) {
		switch (EvaluationType) {
			case IntEvalType.Equal:
				return Lump.NumberOfBeatsInHeap == Value;
			case IntEvalType.GreaterThan:
				return Lump.NumberOfBeatsInHeap > Value;
			case IntEvalType.LessThan:
				return Lump.NumberOfBeatsInHeap < Value;
			case IntEvalType.GreaterThanOrEqual:
				return Lump.NumberOfBeatsInHeap >= Value;
			case IntEvalType.LessThanOrEqual:
				return Lump.NumberOfBeatsInHeap <= Value;
			
		
			
		}
		// Reached only for an EvaluationType outside these five cases, which counts as false.
		return false;
	}
}
