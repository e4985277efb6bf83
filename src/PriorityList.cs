/*
 * Generic class whose only member is an empty constructor.
 */
using UnityEngine;

public class PriorityList<P,V> {
	public PriorityList() {
	}
}
