/*
 * Lazily fills two lookup tables of plant properties, keyed by name and by GUID, the first time
 * any public member needs them. Bundled plants are read from XML text assets under Resources, then
 * custom plants from XML files in the persistent data folder. isLoaded is set only after both
 * passes, so a load that throws starts over on the next access.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;
using UnityEngine;

public static class PlantDatabase {
	/// <summary>
	/// Saving writes into the project's Resources folder on disk, while loading uses the path
	/// relative to Resources that Resources.LoadAll expects.
	/// </summary>
	public static string DefaultPlantsDirectorySaving {
		get { return "Assets/Resources/DefaultPlants"; }
	}

	public static string DefaultPlantsDirectoryLoading {
		get { return "DefaultPlants"; }
	}

	public static string CustomPlantsDirectory {
		get { return Application.persistentDataPath + "/MyPlants"; }
	}

	public static bool PlantExists(string name) {
		EnsureLoaded();
		return propertiesByName.ContainsKey(name);
	}

	public static bool PlantExists(Guid guid) {
		EnsureLoaded();
		return propertiesByGuid.ContainsKey(guid);
	}

	static Dictionary<string, PlantProperties> propertiesByName;

	public static Dictionary<string, PlantProperties> PropertiesByName {
		get {
			EnsureLoaded();
			return propertiesByName;
		}
	}

	static Dictionary<Guid, PlantProperties> propertiesByGuid;

	public static Dictionary<Guid, PlantProperties> PropertiesByGuid {
		get {
			EnsureLoaded();
			return propertiesByGuid;
		}
	}

	static bool isLoaded = false;

	static void EnsureLoaded() {
		if (!isLoaded) {
			Load();
		}
	}

	static void Load() {
		propertiesByGuid = new Dictionary<Guid, PlantProperties>();
		propertiesByName = new Dictionary<string, PlantProperties>();

		var serializer = new XmlSerializer(typeof(PlantProperties));

		var defaultFiles = Resources.LoadAll(DefaultPlantsDirectoryLoading, typeof(TextAsset));

		for (int i = 0; i < defaultFiles.Length; i++) {
			var fileText = ((TextAsset)defaultFiles[i]).text;

			var properties = (PlantProperties)serializer.Deserialize(new StringReader(fileText));

			// A duplicate bundled GUID is replaced and the file rewritten, while a duplicate
			// bundled name makes Dictionary.Add throw ArgumentException.
			if (propertiesByGuid.ContainsKey(properties.guid)) {
				Debug.Log("Correcting duplicate GUID for plant " + properties.plantName + ". Please restart Unity before editing this plant.");
				properties.guid = Guid.NewGuid();
				properties.SaveAsDefaultPlant();
			}

			propertiesByGuid.Add(properties.guid, properties);
			propertiesByName.Add(properties.plantName, properties);
		}

		// Custom files load after bundled ones. A file whose GUID is taken already is skipped. On a
		// name clash the name map keeps the first entry, so the later plant is reachable only by GUID.
		if (Directory.Exists(CustomPlantsDirectory)) {
			var files = Directory.GetFiles(CustomPlantsDirectory);

			foreach (var file in files) {
				// This matches ".xml" anywhere in the path, not only as the extension.
				if (!file.Contains(".xml"))
					continue;

				try {
					var fileStream = File.Open(file, FileMode.Open, FileAccess.Read);
					var reader = new StreamReader(fileStream);
					// With XmlResolver null, the reader resolves no external resources the file
					// names.
					var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null });

					var properties = (PlantProperties)serializer.Deserialize(xmlReader);

					xmlReader.Close();
					reader.Close();
					fileStream.Close();

					if (propertiesByGuid.ContainsKey(properties.guid)) {
						Debug.LogWarning("Failed load plant property file " + file + "\nRepeated GUID " + properties.guid);
						continue;
					}

					propertiesByGuid.Add(properties.guid, properties);

					if (!propertiesByName.ContainsKey(properties.plantName)) {
						propertiesByName.Add(properties.plantName, properties);
					}
				}
				catch (IOException e) {
					Debug.LogWarning("Failed load plant property file " + file + "\n" + e.ToString());
				}
			}
		}

		isLoaded = true;
	}
}
