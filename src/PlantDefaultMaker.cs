/*
 * Builds an editable sample plant in the scene from public tuning fields, and lets those fields be
 * saved to and loaded from the plant database by name. Start loads the stored properties for
 * plantName, if any. Each Update then acts on the one-shot flags (rebuild, save, scale detail down
 * or up) and animates the current root. Fields go to and from a PlantProperties value through
 * GetPropertyStruct and ApplyPropertyStruct, which must list the same members for a save and
 * reload to round-trip. A rebuild shuts the old root down, spawns a new one from a recycling
 * centre and grows it straight to full life.
 */
using UnityEngine;
using System;


public class PlantDefaultMaker : MonoBehaviour
{
	public enum PlantMakerMode
	{
		ManualLife,
		Oscillate
	}

	public string plantName = "Plant Name";
	/// <summary>
	/// Identity stored with the properties: taken from the database entry on load, otherwise newly
	/// generated.
	/// </summary>
	public System.Guid guid;

	public string	plantGenus = "Planticus";
	public string	plantSpecies = "Paradoxica";

	/// <summary>
	/// Written by MakeRoot from stemThickness and Efficiency on each rebuild.
	/// </summary>
	public float SuggestedDepth;
	public float startAngle = 0.0f;

	public float angleDeviationMainAtBranch = 0.0f;

	public float wiggliness = 0f;

	public float hardiness;

	public int StepsBeforeBranch = 0;

	public int MaxBudOrder = 1;
	public int MaxBudDepth = 70;

	public float preferredOrientationScale = 0.0f;
    /// <summary>
    /// MakeRoot's counting loop only runs for values strictly between 0 and 1, since otherwise the
    /// thickness would never drop below 0.02.
    /// </summary>
    public float Efficiency = 0.97f;

	public int leafiness = 8;

	public float angleDeviationStemMin = 1.0f;
	public float angleDeviationOffshootMin = 30f;	

	public float[] ChanceOfShoot = new float[]{0.05f};

	public OffshootAngleType offshootAngleType = OffshootAngleType.RandomChoice;

    public float OffshootAccumMin = 0.05f;
    public float OffshootAccumMax = 0.2f;
	public float startScale = 0.2f;
	public float preferredOrientation = 180;
    public float Uprightedness;

	public int TrunkMaterial = 0;

	public float sizeStemBase = 1f;
	public float sizeLeaf = 1f;
	public float sizeFlower = 1f;

	public UnityEngine.Color	colourLeaf 		= Colours.HSLToRGB (0.3f, 0.3f, 0.3f);
	public UnityEngine.Color 	colourStemThin 	= Colours.HSLToRGB (0.3f, 0.3f, 0.3f);
	public UnityEngine.Color 	colourStemThick	= Colours.HSLToRGB (0.3f, 0.3f, 0.3f);
	public UnityEngine.Color 	colourFlowerA 	= Colours.HSLToRGB (0.2f, 0.5, 0.5);
	public UnityEngine.Color 	colourFlowerB 	= Colours.HSLToRGB (0.2f, 0.5, 0.5);
	public UnityEngine.Color	colourFlowerBlossomGlow	 = Colours.HSLToRGB (0.2f, 0.5, 0.5);
	public float	colourFlowerHueRange= 0.1f;
	public float	colourLeafHueRange	= 0.1f;

	public float	minutesOfLifeMax		= 10000;
	public float	minutesToFullSize 		= 720;
	public float	minutesToBlossom 		= 720;

	public float	twistAmount = 1.0f;

	public int		rhythmMultiplier = 4;
	
	/// <summary>
	/// Private fields such as this one still go into and come back from the property struct, so
	/// they are saved even though the component does not expose them.
	/// </summary>
	int		stemSubdivisions = 4;
	public float	stemThickness = 1f;

	public int		blossomsPerFlower = 1;
	public int		maxFlowers = 5;

	public string recyclingCentreRoots = "RC_PlantBudRootsMeshed";
	public string recyclingCentreLeaves = "RC_PlantLeaf_01_Maple";
	string recyclingCentrePotentialFlowers = "RC_PlantBudPotentialFlowers";
	public string recyclingCentreFlowers = "RC_PlantBudFlower_01_Simple";

	public WaterPlacementType	waterPlacementType;

	public float	HybridisationFactor = 0.1f;

	bool IsLargePlant = false;

	public CloudColour cloudColour;
	
	public int	AtmosContributionBase	= 3;

	public float	cloudContributionRate = 0.5f;
	public float	plantNitro = 10.0f;
	public float	blossomNitro = 1f;
		
	public int	nutritionCellRange = 0;
	public float	nutritionSoakingRatePerHour;
	public float 	nutritionToHealthEfficiency;

	public string	OnFallEffect = "RC_PlantFallsBig";
	public string	OnCrashEffect = "RC_PlantCrashesBig";

	/// <summary>
	/// Starts true so the first Update builds a sample.
	/// </summary>
	public bool rebuildSample = true;

	public int 		BuildRoutineVersion = 1;

	/// <summary>
	/// Each flag is cleared before it is handled, so one request acts once. An LOD change sets
	/// rebuildSample after the rebuild check has already run, so the rebuilt plant appears on the
	/// next frame.
	/// </summary>
	void Update()
	{
		if ( rebuildSample )
		{
			rebuildSample = false;


			// The old root is shut down before a new one is made, so rebuilds do not pile up roots
			// under this object.
			if ( ri != null )
				ri.ShutDownRecycleable();
			
			MakeRoot();
		}

		if ( saveIt )
		{
			saveIt = false;
			
			Save();
		}

		if ( reduceLOD )
		{

			// 0.75 coarsens the plant and 1.5 refines it; see ChangeLOD.
			reduceLOD = false;
			ChangeLOD(0.75f);
			rebuildSample = true;
		}

		if ( increaseLOD )
		{
			increaseLOD = false;
			ChangeLOD(1.5f);
			rebuildSample = true;
		}

		if ( plantRoot != null )
			plantRoot.Animate();
	}

	/// <summary>
	/// Start runs before the first Update, so database values replace the field defaults before the
	/// first sample is built.
	/// </summary>
	void Start()
	{
		Load();
	}

	void Save()
	{
		PlantProperties prop = GetPropertyStruct();

		prop.SaveAsDefaultPlant();

		Debug.Log ("Saved plant " + plantName + ".");
	}
	
	/// <summary>
	/// Fills the fields from the database entry named plantName. For an unknown name the fields
	/// keep their values and only get a fresh Guid.
	/// </summary>
	void Load()
	{
		if ( PlantDatabase.PlantExists(plantName) )
		{
			ApplyPropertyStruct( PlantDatabase.PropertiesByName[plantName]);
		}
		else
		{
			guid = System.Guid.NewGuid();
		}
	}

	void MakeRoot()
	{
		// A new seed on each rebuild gives a different sample. The int overload of Range excludes
		// int.MaxValue.
		int theSeed = UnityEngine.Random.Range( int.MinValue,int.MaxValue);

		// If CreateNew returns null no root is built, but SuggestedDepth is still computed below.
		ri = RecyclingCentre.CreateNew( recyclingCentreRoots, transform.position, transform.rotation, theSeed );

		if ( ri != null )
		{
			plantRoot =  ri.GetComponent<PlantRoot>() ;

			if ( plantRoot != null )
			{
				// The root is its own root, with a life span of 0 to 1, built from a fresh
				// snapshot of the fields.
				plantRoot.Init( GetPropertyStruct(), plantRoot, 0f, 1f );
				// Jumps straight to full life rather than growing.
				plantRoot.SetLifeInstant(1.0f);
			}
	
			ri.MyTransform.parent = transform;
			
		}

		if ( Efficiency < 1.0f && Efficiency > 0.0f )
		{
			// Counts the multiplications by Efficiency that take stemThickness to 0.02 or below.
			// At thickness 1 and 0.97 the value is 0.0203 after 128 and 0.0197 after 129, so the
			// count is 129.
			int extraDepth = 0;
			
			float thick = stemThickness;
			
			while ( thick > 0.02f )
			{
				thick *= Efficiency;
				extraDepth++;
			}
			
			SuggestedDepth = extraDepth;
	
		}
		
		// The same count in closed form, log base Efficiency of 0.02 / stemThickness, left
		// fractional: ln 0.02 / ln 0.97 ≈ 128.4 for thickness 1.
		float convergeTo = 0.02f / stemThickness;
		
		SuggestedDepth =  (float)Math.Log (convergeTo, Efficiency);
	}

	/// <summary>
	/// Rescales the per-step settings for factor times as many steps with the same overall result.
	/// Raising Efficiency to the power 1/factor over MaxBudDepth times factor steps keeps
	/// Efficiency^MaxBudDepth, so 0.97 over 70 steps becomes about 0.980 over 105 at factor 1.5.
	/// </summary>
	void ChangeLOD( float factor )
	{
		Efficiency = Mathf.Pow(Efficiency, 1f / factor);
		sizeStemBase = sizeStemBase / factor;
		// The int cast truncates, so 70 at factor 0.75 gives 52.
		MaxBudDepth = (int)( MaxBudDepth * factor );
		angleDeviationStemMin = angleDeviationStemMin / factor;
		// Applies the same power rule to the kept share 1 - wiggliness, so wiggliness 0.5 at
		// factor 1.5 becomes 1 - 0.5^(2/3) ≈ 0.37.
		wiggliness = 1f - Mathf.Pow( 1f - wiggliness, 1f /factor);
		// Dividing the per-step amounts keeps their sum over factor times as many steps unchanged.
		OffshootAccumMin = OffshootAccumMin / factor ;
		OffshootAccumMax = OffshootAccumMax / factor ;
		preferredOrientationScale = 1f - Mathf.Pow( 1f - preferredOrientationScale, 1f /factor);
	}

	/// <summary>
	/// One-shot requests read and cleared by Update.
	/// </summary>
	public bool saveIt = false;
	public bool reduceLOD = false;
	public bool increaseLOD = false;

	/// <summary>
	/// Reverse of GetPropertyStruct. plantName is not copied back, as it is the key Load looked the
	/// entry up by.
	/// </summary>
	void ApplyPropertyStruct( PlantProperties prop )
	{
		guid = prop.guid;
		leafiness = prop.leafiness;
		startAngle = prop.startAngle;
		wiggliness = prop.wiggliness;
		hardiness = prop.hardiness;
		startScale = prop.startScale;
		
		cloudColour = prop.cloudColour;
		cloudContributionRate = prop.cloudContributionRate;
		plantNitro = prop.plantNitro;
		blossomNitro = prop.blossomNitro;
		plantGenus = prop.plantGenus;
		plantSpecies = prop.plantSpecies;
		
		offshootAngleType = prop.offshootAngleType;
		preferredOrientation = prop.preferredOrientation;
		preferredOrientationScale = prop.preferredOrientationScale;
		angleDeviationOffshootMax = prop.angleDeviationOffshootMax;
		angleDeviationOffshootMin = prop.angleDeviationOffshootMin;
		angleDeviationStemMax = prop.angleDeviationStemMax;
		angleDeviationStemMin = prop.angleDeviationStemMin;
		angleShootTwist = prop.angleShootTwist;
		MaxBudOrder = prop.MaxBudOrder;
		MaxBudDepth = prop.MaxBudDepth;
		MaxBudDepthMinusOrder = prop.MaxBudDepthMinusOrder;
		// Arrays are reference types, so the fields and the struct share one ChanceOfShoot array;
		// changing an element changes both.
		ChanceOfShoot = prop.ChanceOfShoot;
		Efficiency = prop.Efficiency;
		LifeBeforeOffshootMin = prop.LifeBeforeOffshootMin;
		LifeBeforeOffshootMax = prop.LifeBeforeOffshootMax;
		sizeLeaf = prop.sizeLeaf;
		sizeFlower = prop.sizeFlower;
		sizeStemBase = prop.sizeStemBase;
		twistAmount = prop.twistAmount;
		rhythmMultiplier = prop.rhythmMultiplier;
		stemSubdivisions = prop.stemSubdivisions;
		stemThickness = prop.stemThickness;
		
		blossomsPerFlower = prop.blossomsPerFlower;
		maxFlowers = prop.maxFlowers;

		minutesToFullSize = prop.minutesToFullSize;
		minutesToBlossom = prop.minutesToBlossom;
		
		colourLeaf = prop.colourLeaf;
		colourStemThin = prop.colourStemThin;
		colourStemThick = prop.colourStemThick;
		colourFlowerA = prop.colourFlowerA;
		colourFlowerB = prop.colourFlowerB;
		colourFlowerBlossomGlow = prop.colourFlowerBlossomGlow;
		colourFlowerHueRange = prop.colourFlowerHueRange;
		colourLeafHueRange = prop.colourLeafHueRange;

		recyclingCentreRoots = prop.recyclingCentreRoots;
		recyclingCentreStems = prop.recyclingCentreStems;
		recyclingCentreLeaves = prop.recyclingCentreLeaves;
		recyclingCentrePotentialFlowers = prop.recyclingCentrePotentialFlowers;
		recyclingCentreFlowers = prop.recyclingCentreFlowers;

		waterPlacementType = prop.waterPlacementType;
		
		MaxSlope = prop.MaxSlope;
		MinSlope = prop.MinSlope;
		
		HybridisationFactor = prop.HybridisationFactor;
		
		IsLargePlant = prop.IsLargePlant;

		AtmosContributionBase = prop.AtmosContributionBase;

		nutritionCellRange = prop.nutritionCellRange;
		nutritionSoakingRatePerHour = prop.nutritionSoakingRatePerHour;
		nutritionToHealthEfficiency = prop.nutritionToHealthEfficiency;

		BuildRoutineVersion = prop.BuildRoutineVersion;

		OffshootAccumMin = prop.OffshootAccumMin;
		OffshootAccumMax = prop.OffshootAccumMax;

		Uprightedness = prop.Uprightedness;

		TrunkMaterial = prop.TrunkMaterial;
		StepsBeforeBranch = prop.StepsBeforeBranch;

		minutesOfLifeMax = prop.minutesOfLifeMax;

		OnCrashEffect = prop.OnCrashEffect;
		OnFallEffect = prop.OnFallEffect;

		angleDeviationMainAtBranch = prop.angleDeviationMainAtBranch;
	}

	/// <summary>
	/// Builds a new PlantProperties from the current fields; MakeRoot hands it to the root and Save
	/// stores it.
	/// </summary>
	PlantProperties GetPropertyStruct ()
	{
		PlantProperties prop = new PlantProperties ();
		
		prop.guid = guid;
		prop.leafiness = leafiness;
		prop.startAngle = startAngle;
		prop.wiggliness = wiggliness;
		prop.hardiness = hardiness;
		prop.plantName = plantName;
		prop.startScale = startScale;
		prop.cloudColour = cloudColour;
		prop.cloudContributionRate = cloudContributionRate;
		prop.plantNitro = plantNitro;
		prop.blossomNitro = blossomNitro;
		prop.plantGenus = plantGenus;
		prop.plantSpecies = plantSpecies;

		prop.offshootAngleType = offshootAngleType;
		prop.preferredOrientation = preferredOrientation;
		prop.preferredOrientationScale = preferredOrientationScale;
		prop.angleDeviationOffshootMax = angleDeviationOffshootMax;
		prop.angleDeviationOffshootMin = angleDeviationOffshootMin;
		prop.angleDeviationStemMax = angleDeviationStemMax;
		prop.angleDeviationStemMin = angleDeviationStemMin;
		prop.angleShootTwist = angleShootTwist;
		prop.MaxBudOrder = MaxBudOrder;
		prop.MaxBudDepth = MaxBudDepth;
		prop.MaxBudDepthMinusOrder = MaxBudDepthMinusOrder;
		prop.ChanceOfShoot = ChanceOfShoot;
		prop.Efficiency = Efficiency;
		prop.LifeBeforeOffshootMin = LifeBeforeOffshootMin;
		prop.LifeBeforeOffshootMax = LifeBeforeOffshootMax;
		prop.sizeLeaf = sizeLeaf;
		prop.sizeFlower = sizeFlower;
		prop.sizeStemBase = sizeStemBase;
		prop.twistAmount = twistAmount;
		prop.rhythmMultiplier = rhythmMultiplier;
		prop.stemSubdivisions = stemSubdivisions;
		prop.stemThickness = stemThickness;

		prop.blossomsPerFlower = blossomsPerFlower;
		prop.maxFlowers = maxFlowers;
		
		prop.minutesToFullSize = minutesToFullSize;
		prop.minutesToBlossom = minutesToBlossom;
		
		prop.colourLeaf = colourLeaf;
		prop.colourStemThin = colourStemThin;
		prop.colourStemThick = colourStemThick;
		prop.colourFlowerA = colourFlowerA;
		prop.colourFlowerB = colourFlowerB;
		prop.colourFlowerBlossomGlow = colourFlowerBlossomGlow;
		prop.colourFlowerHueRange = colourFlowerHueRange;
		prop.colourLeafHueRange = colourLeafHueRange;

		prop.recyclingCentreRoots = recyclingCentreRoots;
		prop.recyclingCentreStems = recyclingCentreStems;
		prop.recyclingCentreLeaves = recyclingCentreLeaves;
		prop.recyclingCentrePotentialFlowers = recyclingCentrePotentialFlowers;
		prop.recyclingCentreFlowers = recyclingCentreFlowers;

		prop.waterPlacementType = waterPlacementType;
		
		prop.MaxSlope = MaxSlope;
		prop.MinSlope = MinSlope;
		
		prop.HybridisationFactor = HybridisationFactor;

		prop.IsLargePlant = IsLargePlant;

		prop.AtmosContributionBase = AtmosContributionBase;

		prop.nutritionCellRange = nutritionCellRange;
		prop.nutritionSoakingRatePerHour = nutritionSoakingRatePerHour;
		prop.nutritionToHealthEfficiency = nutritionToHealthEfficiency;

		prop.BuildRoutineVersion = BuildRoutineVersion;

		prop.OffshootAccumMin = OffshootAccumMin;
		prop.OffshootAccumMax = OffshootAccumMax;

		prop.Uprightedness = Uprightedness;

		prop.TrunkMaterial = TrunkMaterial;
		prop.StepsBeforeBranch = StepsBeforeBranch;

		prop.minutesOfLifeMax = minutesOfLifeMax;

		prop.OnCrashEffect = OnCrashEffect;
		prop.OnFallEffect = OnFallEffect;

		prop.angleDeviationMainAtBranch = angleDeviationMainAtBranch;

		return prop;
	}

	/// <summary>
	/// The spawned root item, kept so the next rebuild can shut it down.
	/// </summary>
	RecycleableItem ri;

	/// <summary>
	/// Component of ri, animated every frame and read for the step-count label.
	/// </summary>
	PlantRoot plantRoot;

	string recyclingCentreStems = "RC_PlantBudStems";

	float MaxSlope = 0.5f;

	float MinSlope;

	float angleDeviationStemMax = 30.0f;
	float angleDeviationOffshootMax = 30f;

	float angleShootTwist = 222.49223f;

	int MaxBudDepthMinusOrder = 10;
	float LifeBeforeOffshootMin = 0.1f;
	float LifeBeforeOffshootMax = 0.8f;

	void OnGUI()
	{
		// WorldToScreenPoint counts y from the bottom and GUI counts from the top, hence the flip.
		// Camera.main must be set for this to work.
		Vector3 screenPos = Camera.main.WorldToScreenPoint( transform.position );
		
		screenPos.y = Screen.height - screenPos.y;
		
		if ( plantRoot != null )
		{
			// Two black copies offset one pixel each way behind the white label give it a dark
			// outline.
			GUI.color = Color.black;
			GUI.Label( new Rect( screenPos.x - 49, screenPos.y - 9, 200, 20 ), "Steps: " + plantRoot.NumberOfSteps ) ;
			GUI.Label( new Rect( screenPos.x - 51, screenPos.y - 11, 200, 20 ), "Steps: " + plantRoot.NumberOfSteps ) ;
			GUI.color = UnityEngine.Color.white;
			GUI.Label( new Rect( screenPos.x - 50, screenPos.y - 10, 200, 20 ), "Steps: " + plantRoot.NumberOfSteps ) ;
		}
	}
}
