/*
 * Serializable description of a planet: a noise module definition tree, base radius and noise
 * scale, saved and loaded as a file under a per-planet folder.
 */
using System;
using UnityEngine;
using LibNoise.Unity.Generator;

namespace leaves
{
	[Serializable]
	public class PlanetDefinition
	{
		private const string PLANET_LOCATION = "Planets";

		public ModuleDefn noiseModuleDef;
		
		public float baseRadius = 25;
		public float noiseScale = 1;

		/// <summary>
		/// The default noise blends Perlin and ridged multifractal noise, with Voronoi noise
		/// choosing between them.
		/// </summary>
		public PlanetDefinition ()
		{
			PerlinDefn pDefn = new PerlinDefn();
			RidgedMultifractalDefn rDefn = new RidgedMultifractalDefn();
			VoronoiDefn vDefn = new VoronoiDefn();
			BlendDefn bDefn = new BlendDefn();
			bDefn.RightHandModule = rDefn;
			bDefn.LeftHandModule = pDefn;
			bDefn.ControllerModule = vDefn;
			noiseModuleDef = bDefn;
		}

        public void Save(string planetName)
        {
            string path = PLANET_LOCATION + "//" + planetName;
            // CreateDirectory does nothing if the folder already exists, so saving again
            // overwrites the file.
            System.IO.Directory.CreateDirectory(path);
            Utility.SerialiseHelp.SerialiseObject(this, path + "//planetDef.def");
        }

        public static PlanetDefinition Load(string planetName)
        {
            string path = PLANET_LOCATION + "//" + planetName;
            Debug.Log("Loading... " + DateTime.Now.ToShortTimeString());
            return Utility.SerialiseHelp.DeserialiseObject<PlanetDefinition>(path + "//planetDef.def");
        }
	}
}
