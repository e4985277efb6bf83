/*
 * Holds the path prefixes used for component menu entries.
 */
using UnityEngine;

public class GaneshaComponentMenu{
	public const string PerformanceRoot = "Ganesha - Performances/";
	public const string ConditionRoot = "Ganesha - Conditions/";
	public const string MainRoot = "Ganesha/";
}
