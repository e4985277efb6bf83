/*
 * Fades the base terrain colour of every material in Universe.TerrainMaterials to a palette entry
 * over one second via iTween, and plays a sound on each change. The starting colour is read from
 * mainMaterial.
 */
using UnityEngine;
using System.Collections;

public class FolkChangeWorldColour : MonoBehaviour
{
	public Material mainMaterial;
	public Color[] colours;
	public AudioSource worldChangeSE;

	private Color oldColour;
	private Color newColour;
	private Color currentColour;

	void Start ()
	{
		currentColour = mainMaterial.GetColor ("_BaseTerrainColour");
	}

	public void ChangeColour (int newColourInd)
	{
		oldColour = currentColour;
		// An index past the palette keeps the current colour, so the fade and sound still run with
		// no visible change.
		if (newColourInd < colours.Length) {
			newColour = colours [newColourInd];
		} else {
			newColour = oldColour;
		}
		Hashtable ht = new Hashtable ();
		ht.Add ("from", 0f);
		ht.Add ("to", 1f);
		ht.Add ("time", 1f);
		ht.Add ("onupdate", "AdjustColour");
		iTween.Stop (gameObject);
		iTween.ValueTo (gameObject, ht);

		worldChangeSE.Play ();
	}

	private void AdjustColour (float transition)
	{
		currentColour = Color.Lerp (oldColour, newColour, transition);
		for (int i = 0; i < Universe.TerrainMaterials.Count; i++) {
			Universe.TerrainMaterials [i].SetColor ("_BaseTerrainColour", currentColour);
		}
	}
}
