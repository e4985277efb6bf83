using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the sky material's colours, cloud noise offsets and view offset from time of day and
/// camera.
/// </summary>
public class AtmopshereSetup : MonoBehaviour {
	public float offset1Speed = 1f;
	public float offset2Speed = 1f;

	/// <summary>
	/// skyColours needs at least TimeIndex + 2 entries, and horizonColours must be at least as
	/// long.
	/// </summary>
	public List<Color> skyColours = new List<Color>(); // have to add these ourselves (time of day colours).
	public List<Color> horizonColours = new List<Color>();
	
	public float snappiness = 30f; // time of day change
	private Color timeSkyColour;
	private Color timeHorizonColour;
	private Color targetSkyColour;
	private Color targetHorizonColour;

	public Material skyMaterial;

	/// <summary>
	/// Static, so registrations persist across scene loads and instances.
	/// </summary>
	private static List<Material> materialsWantingOurTextures = new List<Material>();

	private Transform camTransform;

	public static void AddMaterialRequestForNoiseTextures(Material newWedgeMatInstance)
	{
		materialsWantingOurTextures.Add(newWedgeMatInstance);
	}

	public static Vector3 Offset1Pos{ get; protected set; }
	public static Vector3 Offset2Pos{ get; protected set; }
	public static Vector3 CamOffset{ get; protected set; }

	void Start()
	{
		// Each offset gets a random unit-length starting direction. If both components are zero,
		// the offset stays zero.
		Offset1Pos = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
		Offset2Pos = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
	}

	void Update()
	{
		// The camera is cached lazily because it may not exist during world setup.
		if(camTransform == null)
		{
			if(Camera.main != null)
			{
				camTransform = Camera.main.transform;
			}
			else
			{
				return; // There is no camera, we are loading and setting up the world, something before a camera existed.
			}
		}

		if (camTransform != null)
		{
			// Just for those times when TimeOfDayColouriser hasn't run before us (editing this scene layout).
			if (skyColours.Count <= TimeOfDayColouriser.TimeIndex + 1 && skyColours.Count <= TimeOfDayColouriser.TimeIndex + 1)
			    return;

			// Interpolate old time-of-day colour with new one (so jumps aren't seen)
			targetSkyColour = Color.Lerp(skyColours[TimeOfDayColouriser.TimeIndex], skyColours[TimeOfDayColouriser.TimeIndex + 1], TimeOfDayColouriser.TBetweenHrs);
			// horizonColours is indexed like skyColours, so both lists must cover the same time
			// indices.
			targetHorizonColour = Color.Lerp(horizonColours[TimeOfDayColouriser.TimeIndex], horizonColours[TimeOfDayColouriser.TimeIndex + 1], TimeOfDayColouriser.TBetweenHrs);

			// Colours start at clear black and ease toward the target. Snappiness 30 at 60 fps
			// gives t = 0.5 per frame, and at t of 1 or more Lerp snaps straight to the target.
			timeSkyColour = Color.Lerp(timeSkyColour, targetSkyColour, snappiness * Time.deltaTime);
			timeHorizonColour = Color.Lerp(timeHorizonColour, targetHorizonColour, snappiness * Time.deltaTime);

			// Add rotation of cloud textures
			Offset1Pos += Time.deltaTime*offset1Speed*(camTransform.rotation*Vector3.right);
			// Clouds scroll along the camera's right and up axes, so looking around shifts them.
			Offset2Pos += Time.deltaTime*offset2Speed*(camTransform.rotation*Vector3.up);
			
			skyMaterial.SetFloat("_Noise1OffsetX", Offset1Pos.x);
			skyMaterial.SetFloat("_Noise1OffsetY", Offset1Pos.y);
			skyMaterial.SetFloat("_Noise2OffsetX", Offset2Pos.x);
			skyMaterial.SetFloat("_Noise2OffsetY", Offset2Pos.y);
			skyMaterial.SetColor("_AtmosColour", timeSkyColour);
			skyMaterial.SetColor("_HorizonColour", timeHorizonColour);

			// Ensure working within float precision zones
			CamOffset = camTransform.position;
			// The camera position is handed to the shader as well as exposed statically through
			// CamOffset.
			skyMaterial.SetVector("_ViewOffset", CamOffset);
		}
	}

	// Reset the atmosphere values, so at least when viewing the scene asleep all is well.
	void OnApplicationQuit()
	{
		// Unity 5 conversion error (extra check)
		if (skyColours.Count > 2 && horizonColours.Count > 2 && skyMaterial != null) {
		
			// Restores the middle entry of each list. With 5 colours that is index 2.
			skyMaterial.SetColor("_AtmosColour", skyColours[skyColours.Count / 2]);
			skyMaterial.SetColor("_HorizonColour", horizonColours[horizonColours.Count / 2]);
			skyMaterial.SetVector("_ViewOffset", Vector3.zero);
			skyMaterial.SetFloat("_Noise1OffsetX", 0);
			skyMaterial.SetFloat("_Noise1OffsetY", 0);
			skyMaterial.SetFloat("_Noise2OffsetX", 0);
			skyMaterial.SetFloat("_Noise2OffsetY", 0);

		}
	}
}
