/*
 * Each frame turns the time from TimeController into a fractional hour and blends the keyframe
 * colours around that hour. It then eases a static tint toward the blend and writes it to
 * _TODColour on every listed material.
 */
using UnityEngine;
using System; //for DateTime
using System.Collections.Generic;

public class TimeOfDayColouriser : MonoBehaviour
{
	private static Color timeTint;

	public static Color TimeTint
	{
		// Reads as white until the first Update has pushed a tint.
		get { return isSet ? timeTint : Color.white; }
		private set { timeTint = value; }
	}

	public static int TimeIndex
	{ get; private set; }

	public static float TBetweenHrs
	{ get; private set; }

	public bool alwaysFullLight;
	
	private DateTime currentTime;
	private float currentHour;
	private Color targetColour;

	public List<Material> sharedTintMaterials = new List<Material>();

	public List<float> times = new List<float>();
	public List<Color> colours = new List<Color>();
	public Material cutOutSpriteMaterial;
	public Material cutOutJitterSpriteMaterial;

	private static Color DEFAULT_ATMOS = new Color(31 / 255f, 84 / 255f, 140 / 255f);
	private static Color DEFAULT_HORIZ = new Color(79 / 255f, 136 / 255f, 196 / 255f);

	public static List<Material> staticTintMaterials = new List<Material>();

	private static bool isSet = false;

	public float snappiness = 30f;

	// Use this for initialization
	void Start ()
	{
		TimeTint = Color.white;
	}
	
	// Update is called once per frame
	void Update ()
	{
		currentTime = TimeController.GetTime();

		// For 14:30:00 this gives 14.5.
		currentHour = (float)currentTime.Hour + (float)currentTime.Minute/60f + (float)currentTime.Second/3600f;

		if (alwaysFullLight)
		{
			TimeTint = Color.white;
		}
		else
		{
			// With ascending times only one key matches; before the first time nothing matches and
			// targetColour keeps its previous value.
			for (int i = 0; i < colours.Count && i < times.Count; i++)
			{
				if (currentHour >= times[i])
				{

					if (i + 1 == colours.Count || i + 1 == times.Count || currentHour < times[i + 1])
					{
						// At the last key next equals i, so InverseLerp returns 0 and the result
						// is exactly colours[i]. With keys at 6 and 12, hour 9 blends at 0.5.
						int next = (i + 1 < colours.Count && i + 1 < times.Count) ? i + 1 : i;
						TimeIndex = i;
						TBetweenHrs = Mathf.InverseLerp(times[i], times[next], currentHour);
						targetColour = Color.Lerp(colours[i], colours[next], TBetweenHrs);
					}
				}

			}
			// Each frame closes snappiness*deltaTime of the remaining gap; at 30 and 1/60 s that
			// is half, and any value above 1 snaps straight to the target.
			TimeTint = Color.Lerp(TimeTint, targetColour, snappiness * Time.deltaTime);
		}

		SetTints(TimeTint);

		isSet = true;
	}

	void SetTints(Color tint)
	{
		cutOutSpriteMaterial.SetColor("_TODColour", tint);
		cutOutJitterSpriteMaterial.SetColor("_TODColour", tint);
		
		for (int i = 0; i < staticTintMaterials.Count; i++)
		{
			staticTintMaterials[i].SetColor("_TODColour", tint);
		}
		
		for (int i = 0; i < sharedTintMaterials.Count; i++)
		{
			sharedTintMaterials[i].SetColor("_TODColour", tint);
		}
	}

	/// <summary>
	/// Restores white so the materials are not left tinted when the application quits.
	/// </summary>
	void OnApplicationQuit()
	{
		SetTints(Color.white);
	}
}
