/*
 * Holds the tunable values of one plant species as public fields with defaults, read from and
 * written to XML by XmlSerializer. Elements missing from a file keep these defaults, because the
 * serializer builds the object through the parameterless constructor. GenerateRootProperties
 * derives the settings for the root stem, and ResolveTypeToRCName maps a bud type to a
 * recycling-centre name. The save methods write a bundled plant named after plantName, or a custom
 * plant named after its GUID.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class PlantProperties {
	/// <summary>
	/// This is the key in PlantDatabase. Only NewPlant assigns a fresh value, and the root copy
	/// shares the parent's value.
	/// </summary>
	public Guid guid;

	public string plantName = "Planticus Paradoxica";
	public string plantGenus = "Planticus";
	public string plantSpecies = "Paradoxica";

	public float startAngle = 0f;
	public int leafiness = 5;
	public float wiggliness = 0;
	public float hardiness = 1;
	public float startScale = 0.5f;
	public CloudColour cloudColour;
	public float cloudContributionRate = 0.5f;
	public float plantNitro = 10;
	public float blossomNitro = 1;

	public OffshootAngleType offshootAngleType = OffshootAngleType.RandomChoice;
	public float preferredOrientation = 180f;
	/// <summary>
	/// Lerp factor per growth step toward preferredOrientation, where 0 leaves the heading free.
	/// </summary>
	public float preferredOrientationScale;
	public float angleDeviationMainAtBranch = 0f;
	public float LifeBeforeOffshootMin = 0f;
	public Color colourLeaf = Color.white;
	public Color colourStemThin = Color.black;
	public Color colourStemThick = Color.black;
	public Color colourFlowerA = Color.white;
	public Color colourFlowerB = Color.white;
	public Color colourFlowerBlossomGlow = Color.grey;
	public float colourFlowerHueRange = 0.3f;
	public float colourLeafHueRange = 0.3f;

	/// <summary>
	/// The stem builders read only the Min values: the first is the base curl per step, the second
	/// the branch angle.
	/// </summary>
	public float angleDeviationStemMin = 2f;
	public float angleDeviationStemMax = 2f;
	public float angleDeviationOffshootMin = 10f;
	public float angleDeviationOffshootMax = 10f;
	public float angleShootTwist = 180f;
	/// <summary>
	/// A node branches only while its order is below this cap, so 2 allows the main stem (order 0)
	/// and branches of orders 1 and 2.
	/// </summary>
	public int MaxBudOrder = 2;
	public int MaxBudDepth = 70;
	public int MaxBudDepthMinusOrder = 70;
	public int TrunkMaterial;
	public float MinSlope = 0;
	public float[] ChanceOfShoot = {0.05f};
	/// <summary>
	/// With 0.98, stride and thickness fall to about 0.98^70 ≈ 0.24 of their start after 70 steps.
	/// </summary>
	public float Efficiency = 0.98f;
	public float LifeBeforeOffshootMax = 1.0f;
	/// <summary>
	/// Version 2 keeps the offshoot accumulator still until a node's depth reaches this value.
	/// </summary>
	public int StepsBeforeBranch = 0;
	/// <summary>
	/// With the defaults, reaching 1 takes 5 additions at 0.2 and 20 at 0.05.
	/// </summary>
	public float OffshootAccumMin = 0.05f;
	public float OffshootAccumMax = 0.2f;

	public float sizeLeaf = 1f;
	public float sizeFlower = 1f;
	public float sizeStemBase = 1f;
	public float twistAmount = 1f;
	public int rhythmMultiplier = 4;

	public string recyclingCentreRoots = "RC_PlantBudRootsMeshed";
	public string recyclingCentreStems = "Not Used";
	public string recyclingCentreLeaves = "RC_PlantLeaf_01_Maple";
	public string recyclingCentrePotentialFlowers = "Not Used";
	public string recyclingCentreFlowers = "RC_PlantBudFlower_01_Simple";

	public int stemSubdivisions = 4;
	public float stemThickness = 1.5f;
	public int blossomsPerFlower = 7;
	public int maxFlowers = 2;

	public float minutesOfLifeMax = 10000f;//in minutes
	public float minutesToFullSize = 2880f;//in minutes
	public float minutesToBlossom = 1440f;//in minutes

	public int nutritionCellRange = 1;
	public float nutritionToHealthEfficiency = 30;
	public float nutritionSoakingRatePerHour = 0.042f;

	public WaterPlacementType waterPlacementType = WaterPlacementType.Anywhere;
	public float MaxSlope = 1f;
	public float HybridisationFactor = 0.1f;
	public bool IsLargePlant = false;
	public int AtmosContributionBase = 30;
	public float Uprightedness; // should be 0 - 1

	/// <summary>
	/// Value 1 selects the recursive builder; any other value selects the queue-based builder with
	/// a root.
	/// </summary>
	public int BuildRoutineVersion = 1;

	public string OnFallEffect = "RC_PlantFallsBig";
	public string OnCrashEffect = "RC_PlantCrashesBig";

	public static PlantProperties NewPlant() {
		return new PlantProperties() { guid = Guid.NewGuid() };
	}

	/// <summary>
	/// Copies most settings but fixes the root's shape: a 0.05 pull toward 180 degrees, a branch
	/// angle of 45, no base curl, an order cap of 2, 80% of the depth cap and Efficiency times
	/// 0.99. MaxBudDepth 70 and Efficiency 0.98 give 56 and 0.9702. Fields not assigned here, such
	/// as StepsBeforeBranch, angleDeviationMainAtBranch and minutesOfLifeMax, keep a new instance's
	/// defaults.
	/// </summary>
	public PlantProperties GenerateRootProperties() {
		var properties = new PlantProperties();

		properties.guid = this.guid;
		properties.leafiness = this.leafiness;
		properties.startAngle = this.startAngle;
		properties.wiggliness = this.wiggliness;
		properties.hardiness = this.hardiness;
		properties.plantName = this.plantName;
		properties.startScale = this.startScale;
		properties.cloudColour = this.cloudColour;
		properties.cloudContributionRate = this.cloudContributionRate;
		properties.plantNitro = this.plantNitro;
		properties.blossomNitro = this.blossomNitro;

		properties.plantGenus = this.plantGenus;
		properties.plantSpecies = this.plantSpecies;

		properties.offshootAngleType = this.offshootAngleType;
		properties.preferredOrientation = 180f;
		properties.preferredOrientationScale = 0.05f;
		properties.angleDeviationOffshootMax = this.angleDeviationOffshootMax;
		properties.angleDeviationOffshootMin = 45f;
		properties.angleDeviationStemMax = this.angleDeviationStemMax;
		properties.angleDeviationStemMin = 0f;
		properties.angleShootTwist = this.angleShootTwist;
		properties.MaxBudOrder = 2;
		properties.MaxBudDepth = (int)(MaxBudDepth * 0.8f);
		properties.MaxBudDepthMinusOrder = this.MaxBudDepthMinusOrder;
		// Arrays are reference types, so the root shares this array with the parent, and changing
		// an entry changes both.
		properties.ChanceOfShoot = this.ChanceOfShoot;
		properties.Efficiency = this.Efficiency * 0.99f;
		properties.LifeBeforeOffshootMin = this.LifeBeforeOffshootMin;
		properties.LifeBeforeOffshootMax = this.LifeBeforeOffshootMax;
		properties.sizeLeaf = this.sizeLeaf;
		properties.sizeFlower = this.sizeFlower;
		properties.sizeStemBase = this.sizeStemBase;
		properties.twistAmount = this.twistAmount;
		properties.rhythmMultiplier = this.rhythmMultiplier;

		properties.stemSubdivisions = this.stemSubdivisions;
		properties.stemThickness = this.stemThickness;
		properties.blossomsPerFlower = this.blossomsPerFlower;
		properties.maxFlowers = this.maxFlowers;
		properties.minutesToFullSize = this.minutesToFullSize;
		properties.minutesToBlossom = this.minutesToBlossom;

		properties.colourLeaf = this.colourLeaf;
		properties.colourStemThin = this.colourStemThin;
		properties.colourStemThick = this.colourStemThick;
		properties.colourFlowerA = this.colourFlowerA;
		properties.colourFlowerB = this.colourFlowerB;
		properties.colourFlowerBlossomGlow = this.colourFlowerBlossomGlow;
		properties.colourFlowerHueRange = this.colourFlowerHueRange;
		properties.colourLeafHueRange = this.colourLeafHueRange;

		properties.recyclingCentreRoots = this.recyclingCentreRoots;
		properties.recyclingCentreStems = this.recyclingCentreStems;
		properties.recyclingCentreLeaves = this.recyclingCentreLeaves;
		properties.recyclingCentrePotentialFlowers = this.recyclingCentrePotentialFlowers;
		properties.recyclingCentreFlowers = this.recyclingCentreFlowers;

		properties.waterPlacementType = this.waterPlacementType;
		properties.MaxSlope = this.MaxSlope;
		properties.MinSlope = this.MinSlope;
		properties.HybridisationFactor = this.HybridisationFactor;
		properties.IsLargePlant = this.IsLargePlant;
		properties.AtmosContributionBase = this.AtmosContributionBase;

		properties.nutritionCellRange = this.nutritionCellRange;
		properties.nutritionSoakingRatePerHour = this.nutritionSoakingRatePerHour;
		properties.nutritionToHealthEfficiency = nutritionToHealthEfficiency;

		properties.BuildRoutineVersion = BuildRoutineVersion;

		properties.OffshootAccumMin = OffshootAccumMin;
		properties.OffshootAccumMax = OffshootAccumMax;

		return properties;
	}

	/// <summary>
	/// Both stem types share recyclingCentreStems, and an unhandled type returns a message string
	/// rather than null.
	/// </summary>
	public string ResolveTypeToRCName(PlantBudType type) {
		switch (type) {
		case PlantBudType.Flower:
			return recyclingCentreFlowers;
		case PlantBudType.PotentialFlower:
			return recyclingCentrePotentialFlowers;
		case PlantBudType.Leaf:
			return recyclingCentreLeaves;
		case PlantBudType.Root:
			return recyclingCentreRoots;
		case PlantBudType.StemContinued:
			return recyclingCentreStems;
		case PlantBudType.StemOffshoot:
			return recyclingCentreStems;
		default:
			return "Bud type not implemented.";
		}
	}

	public void SaveAsDefaultPlant() {
		var directoryName = PlantDatabase.DefaultPlantsDirectorySaving;

		// The folder is created before the name check, so an empty name still leaves the folder
		// behind.
		if (!Directory.Exists(directoryName)) {
			Directory.CreateDirectory(directoryName);
		}

		if (plantName.Length == 0) {
			Debug.LogError("Cannot save a default plant without a name.");
			return;
		}

		// plantName becomes the file name unchanged, so two plants with the same name write to one
		// file.
		string filename = directoryName + "/" + plantName + ".xml";

		SaveAs(filename);
	}

	public void SaveAsCustomPlant() {
		var directoryName = PlantDatabase.CustomPlantsDirectory;

		if (!Directory.Exists(directoryName)) {
			Directory.CreateDirectory(directoryName);
		}

		// Custom files are named by GUID, so renaming a plant saves over its existing file.
		string filename = directoryName + "/" + guid + ".xml";

		SaveAs(filename);
	}

	void SaveAs(string filename) {
		var serializer = new XmlSerializer(this.GetType());

		try {
			// FileMode.Create truncates an existing file, and only IOException is caught and
			// logged.
			var fileStream = File.Open(filename, FileMode.Create, FileAccess.Write);
			var writer = new StreamWriter(fileStream);

			serializer.Serialize(writer, this);

			writer.Close();
			fileStream.Close();
		}
		catch (IOException e) {
			Debug.LogError("Failed saving file " + filename + "\n" + e.ToString());
		}
	}
}
