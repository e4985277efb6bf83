/*
 * Keeps WorldCell objects in two lists: ready and not ready.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldInstanceLoadTicketer {

	List<WorldCell> readyCells = new List<WorldCell>();
	List<WorldCell> nonReadyCells = new List<WorldCell>();
}
