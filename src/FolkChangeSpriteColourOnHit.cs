/*
 * Tints the listed sprites with the first colour at start. Each collision with a rigidbody at
 * relative speed above 18 steps to the next colour, fading over one second through an iTween value
 * tween that calls AdjustColour with 0 to 1.
 */
using UnityEngine;
using System.Collections;

//deprecated, replaced with shaders. 
public class FolkChangeSpriteColourOnHit : MonoBehaviour
{
	public tk2dSprite[] sprites;
	public Color[] colours;

	private Color oldColour;
	private Color newColour;
	private Color currentColour;
	private int lastInd = 0;

	void Start ()
	{
		if (colours.Length > 0) {
			currentColour = colours [0];
			SetColour (colours [0]);
		}
	}

	void OnCollisionEnter (Collision c)
	{
		if (colours.Length > 0 && c.relativeVelocity.magnitude > 18f && c.gameObject != null && c.gameObject.rigidbody != null) {
			// The index wraps, so with three colours successive hits give 1, 2, 0, 1.
			lastInd = (lastInd + 1) % colours.Length;
			ChangeColour (lastInd);
		}
	}

	private void ChangeColour (int newColourInd)
	{
		oldColour = currentColour;
		newColour = colours [newColourInd];
		
		Hashtable ht = new Hashtable ();
		ht.Add ("from", 0f);
		ht.Add ("to", 1f);
		ht.Add ("time", 1f);
		ht.Add ("onupdate", "AdjustColour");
		// Stopping first leaves only one tween driving AdjustColour. Because oldColour was just
		// taken from currentColour, an interrupted fade restarts from the colour shown mid-fade.
		iTween.Stop (gameObject);
		iTween.ValueTo (gameObject, ht);
	}

	private void AdjustColour (float transition)
	{
		currentColour = Color.Lerp (oldColour, newColour, transition);
		SetColour (currentColour);
	}

	private void SetColour (Color c)
	{
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].color = c;
		}
	}
}
