/*
 * Each frame, passes the first master driver's position and size and the time-of-day tint to the
 * grass material, and resets those values when the application quits.
 */
using UnityEngine;

public class GrassManager : MonoBehaviour {

	private Vector4 charPositions = new Vector4 ();
	public Material grassMaterialRef;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only the first master driver is passed to the shader.
		if (grassMaterialRef != null && Folk.MasterDriver.Count > 0) {
			Folk masterFolk = Folk.MasterDriver [0];
			charPositions.x = masterFolk.transform.position.x;
			charPositions.y = masterFolk.transform.position.y;
			grassMaterialRef.SetVector ("_charPositions", charPositions);
			// The size passed in is the character's radius plus a margin of 0.5.
			grassMaterialRef.SetFloat ("_charSize", masterFolk.Radius + 0.5f);
			grassMaterialRef.SetColor ("_TODColour", TimeOfDayColouriser.TimeTint);
		}
	}
	
	/// <summary>
	/// Restores neutral values so the material does not keep the last character position and tint
	/// after play ends.
	/// </summary>
	void OnApplicationQuit () {
		if (grassMaterialRef == null) {
			return;
		}
		grassMaterialRef.SetVector ("_charPositions", Vector4.zero);
		grassMaterialRef.SetFloat ("_charSize", 1f);
		grassMaterialRef.SetColor ("_TODColour", Color.white);
	}
}
