/*
 * Rebuilds parts of the WorldInstance on the same object from switches in the editor. Each ticked
 * bool makes Update clear that part, build it again, and untick itself. In play mode the component
 * turns itself off. RebuildCells also clears details, sky and water, but it builds only the cells,
 * so those parts need their own switches afterwards.
 */
using UnityEngine;

/// <summary>
/// A fun little bastard that cleans all the shit up when you rebuild in the editor.
/// </summary>
[ExecuteInEditMode]
public class WorldInstanceInEditorBuilderThingy : MonoBehaviour {

	public bool RebuildCells;
	public bool RebuildDetails;
	public bool RebuildSky;
	public bool RebuildWater;
	public bool Rebuild2DCollision;
	public bool Rebuild3DCollision;
	
	void Update () {
	
		if (Application.isPlaying) {
			enabled = false;
			return;
		}

		//CELLS
		if (RebuildCells) {
			WorldInstance world = GetComponent<WorldInstance>();
			world.ClearCellStuff();
			world.ClearDetails();
			world.ClearSky();
			world.ClearWater();

			world.BuildCellStuff();
			// Unticking the switch here means each tick leads to one rebuild, not a rebuild every
			// editor update.
			RebuildCells = false;
		}

		//DETAILS
		if (RebuildDetails) {
			WorldInstance world = GetComponent<WorldInstance>();
			world.ClearDetails();
			world.BuildDetails();
			RebuildDetails = false;
		}

		//SKY
		if (RebuildSky) {
			WorldInstance world = GetComponent<WorldInstance>();
			world.ClearSky();
			world.BuildSky();
			RebuildSky = false;
		}

		//WATER
		if (RebuildWater) {
			WorldInstance world = GetComponent<WorldInstance>();
			world.ClearWater();
			world.BuildWater();
			RebuildWater = false;
		}

		//2DColl
		if (Rebuild2DCollision) {
			WorldInstance world = GetComponent<WorldInstance>();
			world.Clear2DCollision();
			world.Build2DCollision();
			Rebuild2DCollision = false;
		}

		//3DColl
		if (Rebuild3DCollision) {
			WorldInstance world = GetComponent<WorldInstance>();
			world.Clear3DCollision();
			world.Build3DCollision();
			Rebuild3DCollision = false;
		}

	}
}
