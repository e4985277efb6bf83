using UnityEngine;
using System.Collections.Generic;
using LibNoise;
using LibNoise.Unity;
using LibNoise.Unity.Generator;
using LibNoise.Unity.Operator;

public class WorldInstance : StartUpShutDownBehaviour {

	public const float CELL_WIDTH_APPROX = 6f;

	public WorldBaseTerrainDescription terrainDescription;
	public string layerName = "Terrain";
	public string worldName;
	public bool defaultGardenIfNotLoaded = false;
	public bool resetGardenAnyway = false;
	public bool terrainMaterialsAreGlobal = true;

	public WorldSkyInstantiator skyMaker;
	public MeshInstantiator waterFGFill, waterFGTop, waterBGFill, waterBGTop;

	public GrassRoots grassRootsPrefab;

	public GameObject MyCellRoot;

	public WorldCell[] WorldCells;
	public int NumCells;
	public World2DCollisionMaker world2DCollisionMaker;
	public World3DCollisionMaker world3DCollisionMaker;
	public WorldDefaults myDefaults;

	public WorldStatus MyWorldStatus { get; private set; }
	public ModuleBase NoiseModule { get; private set; }

	WorldInstanceLoadingTicket myLoadingTicket;
	bool isInited = false;

    public GameObject fillRendererObj;

	public static Vector3 SLICE_AXIS = Vector3.forward;
	public static Vector3 SLICE_REF_VECTOR = Vector3.up;

	public override void OnStartUp (RecycleableItem ri, int seed)
	{
		base.OnStartUp (ri, seed);

		myLoadingTicket = new WorldInstanceLoadingTicket(this);
		myLoadingTicket.Priority = 0;
		myLoadingTicket.InitTicket();
	}

	public void ResetStatusToDefaults() {
		if (myDefaults != null) {
			myDefaults.ApplyDefaults(MyWorldStatus);
			MyWorldStatus.SaveToFile(worldName);
		}
	}

	public void Clear2DCollision() {
		if (world2DCollisionMaker != null) {
			DestroyImmediate(world2DCollisionMaker.gameObject);
		}
	}

	public void Build2DCollision() {

		//Refresh
		RefreshNoise();

		GameObject coll2DObj = new GameObject("World 2D Collision");
		coll2DObj.transform.parent = transform;

		world2DCollisionMaker = coll2DObj.AddComponent<World2DCollisionMaker>();
		world2DCollisionMaker.Make2DCollisionNow(this);
	}

	public void Clear3DCollision() {
		if (world3DCollisionMaker != null) {
			DestroyImmediate(world3DCollisionMaker.gameObject);
		}
	}

	/// <summary>
	/// WARNING: Fucking slow.
	/// </summary>
	public void Build3DCollision() {

		//Refresh
		RefreshNoise();

		GameObject coll3DObj = new GameObject("World 3D Collision");
		coll3DObj.transform.parent = transform;

		world3DCollisionMaker = coll3DObj.AddComponent<World3DCollisionMaker>();
		world3DCollisionMaker.Make3DCollisionNow(this);
	}

	public void ClearCellStuff() {
		if (MyCellRoot != null) {
			DestroyImmediate(MyCellRoot);
		}

		if (fillRendererObj != null) {
			DestroyImmediate(fillRendererObj);
		}
	}

	public void BuildCellStuff() {

		//First ensure noise is up to date
		RefreshNoise();

		//Make root
		MyCellRoot = new GameObject("Cell Root");
		MyCellRoot.transform.parent = gameObject.transform;
		MyCellRoot.transform.localPosition = Vector3.zero;

		//Put homes - NOT SEEDS
		float circumference = terrainDescription.baseRadius * 2f * Mathf.PI;
		// One cell per roughly 6 units of circumference, rounded up; for example a base radius of
		// 10 gives a circumference of about 62.8 and so 11 cells.
		NumCells = Mathf.CeilToInt(circumference / CELL_WIDTH_APPROX);
		WorldCells = new WorldCell[NumCells];
		for (int i=0; i < NumCells; i++) {
			//Create a cell
			GameObject cellObj = new GameObject("Cell " + i);
			cellObj.transform.parent = MyCellRoot.transform;
			WorldCells[i] = cellObj.AddComponent<WorldCell>();
			WorldCells[i].CellIndex = i;
			WorldCells[i].MyWorldInstance = this;
		}

		//Put info
		for (int i=0; i < NumCells; i++) {
			// This runs as two passes so that every cell finishes its first stage before any cell
			// begins its second.
			WorldCells[i].QuickGenerateStuff1();
		}
		for (int i=0; i < NumCells; i++) {
			WorldCells[i].QuickGenerateStuff2();
			WorldCells[i].gameObject.isStatic = true;
		}

		//Merge fill
		List<MeshMaker> fillList = new List<MeshMaker>();
		for (int i=0; i < NumCells; i++) {
			fillList.Add (WorldCells[i].fillRendMeshMaker);
		}
		// The per-cell fill meshes are merged into a single renderer object rather than drawn one
		// per cell.
		MeshMaker fillMergeMesh = new Merge(fillList);
		fillMergeMesh.PrepMeshData();

		MakeFillRenderGeometryObject();
		ApplyFillRenderGeometryMesh(fillMergeMesh);
		fillRendererObj.isStatic = true;
	}


	public void ClearDetails() {
		for (int i=0; i < NumCells; i++) {
			WorldCells[i].DestroyGrassNow();
		}
	}

	public void BuildDetails() {

		//First ensure noise is up to date
		RefreshNoise();

		//Tell each ground pos to build grass
		for (int i=0; i < NumCells; i++) {
			WorldCells[i].MakeGrassNow();
		}
	}

	public void ClearSky() {
		skyMaker.Clear();
	}

	public void BuildSky() {
		skyMaker.BuildIt(this);
	}

	public void ClearWater() {
		if (waterFGFill.InstanceGameObject != null) {
			DestroyImmediate(waterFGFill.InstanceGameObject);
		}

		if (waterFGTop.InstanceGameObject != null) {
			DestroyImmediate(waterFGTop.InstanceGameObject);
		}

		if (waterBGFill.InstanceGameObject != null) {
			DestroyImmediate(waterBGFill.InstanceGameObject);
		}

		if (waterBGTop.InstanceGameObject != null) {
			DestroyImmediate(waterBGTop.InstanceGameObject);
		}
	}

	public void BuildWater() {
		waterFGFill.Init();
		waterFGTop.Init();
		waterBGFill.Init();
		waterBGTop.Init();
	}
	/////////////////////////


	private void MakeFillRenderGeometryObject() {

		//Make if necessary
		if (fillRendererObj == null) {
			fillRendererObj = new GameObject("Slice Fill Renderer");
			fillRendererObj.transform.parent = gameObject.transform;
			fillRendererObj.transform.localPosition = Vector3.zero;
		}
	}

	private void ApplyFillRenderGeometryMesh(MeshMaker meshMaker) {

		//Provide mesh component
		MeshFilter mf = fillRendererObj.GetComponent<MeshFilter>();
		if (mf == null) {
			mf = fillRendererObj.AddComponent<MeshFilter>();
		}

		//Make and assign the mesh
		mf.sharedMesh = meshMaker.CreateMesh();
		mf.sharedMesh.RecalculateBounds();

		//Provide renderer component
		MeshRenderer mr = fillRendererObj.GetComponent<MeshRenderer>();
		if (mr == null) {
			mr = fillRendererObj.AddComponent<MeshRenderer>();
		}

		//Assign material
		mr.renderer.material = terrainDescription.terrainFillMaterial;
		mr.renderer.receiveShadows = false;
		mr.renderer.castShadows = false;
	}

	
	////////////////////

	public void Init() {

		//Make sure there's a gravity source
		WorldGravitySource wgs = GetComponent<WorldGravitySource>();
		if (wgs == null) {
			wgs = gameObject.AddComponent<WorldGravitySource>();
		}
		wgs.accelerationDueToGrav = terrainDescription.gravity;

		//Ensure the noise is up-to-date
		RefreshNoise();

		// NumCells and WorldCells must already be filled in, either by BuildCellStuff or by
		// serialised data, before the status is made.
		MyWorldStatus = new WorldStatus(NumCells, worldName);
		MyWorldStatus.WaterLevel = terrainDescription.waterLevel;

		//Init cells
		for (int i=0; i < NumCells; i++) {
			WorldCells[i].InitStatusInfo(i, this);
		}

		//REGISTER WORLD
		Universe.RegisterWorldInstance(this);
		if (terrainMaterialsAreGlobal) {
			Universe.TerrainMaterials.Add (terrainDescription.terrainFillMaterial);
		}

		//DEFAULT!
		if ((!MyWorldStatus.WasLoaded && defaultGardenIfNotLoaded) || resetGardenAnyway) {
			ResetStatusToDefaults();
		}

		//Inform the WorldCellManager of the WorldCells
		AddCellsToManager();

		// Update does nothing until this flag is set.
		isInited = true;
	}


	/// <summary>
	/// If too big, wrap around. If negative, wrap around.
	/// </summary>
	/// <returns>The cell index.</returns>
	/// <param name="cellIndex">Cell index.</param>
	public int WrapCellIndex(int cellIndex) {
		if (cellIndex >= NumCells) {
			cellIndex %= NumCells;
		}
		else if (cellIndex < 0) {
			// For a negative index such as -1 with 12 cells, this gives (12 + -1) % 12 = 11. The
			// result always falls in the range 0 to NumCells-1.
			cellIndex = (NumCells + cellIndex % NumCells) % NumCells;
		}
		return cellIndex;
	}

	/// <summary>
	/// Send lifeland growth radiation pulse to this planet.
	/// </summary>
	/// <param name="origin">Pulse origin.</param>
	/// <param name="radiusNear">Radius near.</param>
	/// <param name="radiusFar">Radius far.</param>
	public void ReceiveLifeRadiation(int cellInd, Vector3 origin, float radiusNear, float radiusFar) {

		//Grab the first cell
		WorldCell centerCell = WorldCells[cellInd];
		
		//Try the first cell, and then its relatives if they fall in the range
		if (TryLifeRadiation(centerCell, origin, radiusNear, radiusFar)) {
			// The pulse walks outward in both directions and stops at the first step where neither
			// side is within radiusFar, so it assumes the reached cells form one contiguous run.
			bool keepGoing = true;
			WorldCell nextCell = centerCell, prevCell = centerCell;
			while (keepGoing) {
				
				//Look at the next/previous cells
				nextCell = nextCell.NextCell;
				prevCell = prevCell.PrevCell;
				
				//Try both
				bool tryNext = TryLifeRadiation(nextCell, origin, radiusNear, radiusFar);
				bool tryPrev = TryLifeRadiation(prevCell, origin, radiusNear, radiusFar);
				
				//Keep going if either found success
				keepGoing = tryNext | tryPrev;
				
				//If we've wrapped around back to centre, stop anyway
				if (centerCell == nextCell || centerCell == prevCell) {
					keepGoing = false;
				}
			}
		}
	}
	
	float _radCheckMag = 0f;
	private bool TryLifeRadiation(WorldCell cell, Vector3 origin, float radiusNear, float radiusFar) {

		_radCheckMag = (cell.RootPosition + MyTransform.position - origin).magnitude;
		if (_radCheckMag < radiusFar) {
			// The value runs from 0 at radiusFar up to 1 at radiusNear and is clamped to 1 inside
			// radiusNear.
			float val = Mathf.InverseLerp(radiusFar, radiusNear, _radCheckMag);
			// The nourish sound plays only when a dry cell receives a strong pulse.
			if (cell.MyCellStatus.Moisture < 0.6f && val >= 0.6f) {
				EnvironmentSoilSounds.PlayNourishSound(cell.MyTransform.position);
			}
			else {
				EnvironmentSoilSounds.PlayNormalSound(cell.MyTransform.position);
			}
			cell.MyCellStatus.ReceiveLifeRadiation(val);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines cell index by angle to the world, so it's not reliable for physics objects without colliders. 
	/// Will return a valid index, so a return value may be Okay But Not What You Wanted.
	/// </summary>
	/// <returns>The cell by location.</returns>
	/// <param name="point">Point.</param>
	public int IdentifyCellByPosition(Vector3 point) {
		
		//Angle
		Vector3 groundVector = point - MyTransform.position;
		float angle = Vector3.Angle(Vector3.up, groundVector);
		// Points with a positive x get a negative angle, so the angle increases as it sweeps
		// toward negative x.
		angle = angle * -Mathf.Sign(groundVector.x);

		//Convert angle to cell index
		int ind = (int)((angle) / 360f * (float)NumCells);
		if (angle < 0f) {
			// A cast to int truncates toward zero, so for example -0.5 would become 0; this
			// decrement moves negative values down into the previous cell.
			ind--;
			//because -15 should not equal 0
		}

		//Wrap the index to get a valid cell
		return MyWorldStatus.WrapCellIndex(ind);
	}

	void OnApplicationQuit() {
		if (MyWorldStatus != null) {
			MyWorldStatus.SaveToFile(worldName);
		}
		Universe.MyEventSaveData.Save();
		ShuStateSaveData.MyShuStateSaveData.Save();

		// On quit, the base colour is copied from the terrain material into the fill material.
		terrainDescription.terrainFillMaterial.SetColor("_BaseTerrainColour", terrainDescription.terrainMaterial.GetColor ("_BaseTerrainColour"));
	}
	void OnApplicationPause() {
		if (MyWorldStatus != null) {
			MyWorldStatus.SaveToFile(worldName);
		}
		Universe.MyEventSaveData.Save();
		ShuStateSaveData.MyShuStateSaveData.Save();
	}

	///////////////

	private void RefreshNoise() {
		NoiseModule = terrainDescription.RebuildNoise();
	}

	private void AddCellsToManager() {
		foreach (WorldCell wCell in WorldCells) {
			WorldCellManager.AddCell(wCell);
		}
	}

	void Update() {

		if (!isInited) return;

		//Update the world status if necessary
		if (MyWorldStatus != null) {
			MyWorldStatus.UpdateStatus();
		}
		else {
			Debug.LogWarning("WorldInstance exists but status is not initialised. Did we forget something?");
		}

	}



	//////////////////////////////////
    public float GetApproximateDistanceToPlanetSurface(Vector3 point)
    {
		float mag = (point - MyTransform.position).magnitude;
		float dist = mag - terrainDescription.baseRadius - terrainDescription.distanceCheckHack;
		return dist;
    }


	/// <summary>
	/// Samples the height (distance from center of world). Point is in local space.
	/// </summary>
	/// <returns>The height.</returns>
	/// <param name="point">Point - you should normalise it first</param>
	public float SampleHeightLocal(Vector3 localPoint) {
		return SampleSurfacePointLocal(localPoint).magnitude;
	}

	public float SampleHeightWorld(Vector3 worldPoint) {
		Vector3 localPoint = MyTransform.InverseTransformPoint(worldPoint);
		return SampleHeightLocal(localPoint);
	}

	public Vector3 SampleSurfacePointWorld(Vector3 worldPoint) {
		Vector3 localPoint = MyTransform.InverseTransformPoint(worldPoint);
		Vector3 localSurfPoint = SampleSurfacePointLocal(localPoint);
		Vector3 worldSurfPoint = MyTransform.TransformPoint(localSurfPoint);
		return worldSurfPoint;
	}
	
	/// <summary>
	/// Samples the height (distance from center of world). Point is in local space.
	/// </summary>
	/// <returns>The surface point.</returns>
	/// <param name="point">Point - you should normalise it first</param>
	public Vector3 SampleSurfacePointLocal(Vector3 localPoint) {
		if (NoiseModule == null) {
			Debug.LogError("Noise module not generated.");
			return Vector3.zero;
		}
		
		//Calculate
		Vector3 direction = localPoint.normalized;
		// The noise is sampled at the point on the base sphere, and its value is added as a radial
		// offset, so a value of 0 lands exactly on baseRadius.
		Vector3 noiseCoord = direction * terrainDescription.baseRadius;
		Vector3 noiseSum = direction * (float)NoiseModule.GetValue(noiseCoord);
		Vector3 surfacePoint = noiseCoord + noiseSum;
		return surfacePoint;
	}
	
	/// <summary>
	/// Samples the UV for local point.
	/// </summary>
	/// <returns>The UV for local point.</returns>
	/// <param name="localPoint">Local point</param>
	public Vector3 SampleUVForLocalPoint(Vector3 localPoint) {
		return Vector3.one;
	}

	/// <summary>
	/// Samples the normal for local point. Kinda bad. Zed right of you. 
	/// </summary>
	/// <returns>The normal for local point.</returns>
	/// <param name="localPoint">Local point, assumed normalised</param>
	public Vector3 SampleNormalForLocalPoint(Vector3 localPoint, float accuracy) {
		
		//Determine a reference axis
		Vector3 refAxis = Vector3.up;
		// The reference axis is swapped only when the point is exactly along up or down, since a
		// parallel reference would give a zero cross product.
		if (Mathf.Abs(Vector3.Dot(refAxis, localPoint.normalized)) == 1f) {
			refAxis = Vector3.right;
		}
		
		//Use a cross product to make two more axes, then rotate to make sets of points to sample
		Vector3 ax0 = Vector3.Cross(localPoint, refAxis).normalized;
		Vector3 ax1 = Vector3.Cross(localPoint, ax0).normalized;
		
		//cross planes
		Vector3 ax0Point0 = Quaternion.AngleAxis(accuracy, ax0) * localPoint;
		Vector3 ax0Point1 = Quaternion.AngleAxis(-accuracy, ax0) * localPoint;
		Vector3 ax1Point0 = Quaternion.AngleAxis(accuracy, ax1) * localPoint;
		Vector3 ax1Point1 = Quaternion.AngleAxis(-accuracy, ax1) * localPoint;
		
		//distant surface points
		Vector3 ax0SurfacePoint0 = SampleSurfacePointLocal(ax0Point0);
		Vector3 ax0SurfacePoint1 = SampleSurfacePointLocal(ax0Point1);
		Vector3 ax1SurfacePoint0 = SampleSurfacePointLocal(ax1Point0);
		Vector3 ax1SurfacePoint1 = SampleSurfacePointLocal(ax1Point1);
		
		//cross points
		Vector3 ax0Along = (ax0SurfacePoint1 - ax0SurfacePoint0);
		Vector3 ax1Along = (ax1SurfacePoint1 - ax1SurfacePoint0);

		//Cross product
		Vector3 normal = Vector3.Cross(ax0Along, ax1Along).normalized;
		
		return normal;
	}



	/////////////////// terrain gen stuff
	public void TracePlanet(float StartAngle, int steps, float anglePerStep, out Vector3[] surfaceVerts, out Vector3[] surfaceNorms)
	{
		
		//Define arrays
		surfaceVerts = new Vector3[steps];
		surfaceNorms = new Vector3[steps];
		
		//Iterate over a series of angles
		for (int i=0; i < steps; i++) {
			
			//Sample point
			Vector3 rotVec = Quaternion.AngleAxis(anglePerStep*i + StartAngle, SLICE_AXIS) * SLICE_REF_VECTOR;
			Vector3 surfVert = SampleSurfacePointLocal(rotVec);
			surfaceVerts[i] = surfVert;
			
			//Sample normal
			surfaceNorms[i] = SampleNormalForLocalPoint(rotVec, 0.05f);	//A high accuracy seems necessary
			// The z part is removed so the normal stays in the slice plane, which is normal to
			// SLICE_AXIS.
			surfaceNorms[i].z = 0f;	//cause idk
			surfaceNorms[i].Normalize();
		}
	}
	
	public void CalcFlatnessValues(float StartAngle, int steps, float anglePerStep, out float[] flatness) {
		
		//Define arrays
		flatness = new float[steps];
		
		//Iterate over a series of angles
		for (int i=0; i < steps; i++) {
			
			//Sample point
			Vector3 rotVec = Quaternion.AngleAxis(anglePerStep*i + StartAngle, SLICE_AXIS) * SLICE_REF_VECTOR;
			Vector3 surfVert = SampleSurfacePointLocal(rotVec);
			
			//Sample normal
			Vector3 sampleNorm = SampleNormalForLocalPoint(surfVert, 0.005f);
			sampleNorm.z = 0f;	//cause idk
			sampleNorm.Normalize();
			
			//Calculate angle of the sampled normal from actual normal
			float angle = Vector3.Angle(surfVert.normalized, sampleNorm);

			//Determine flatness if the angle matches the conditions (THIS DISTRIBUTION WAS NOT WELL DESIGNED)
			if (angle > topsoilTailEndSlope) {
				flatness[i] = 0f;
			}
			else if (angle > topsoilTailStartSlope) {
				flatness[i] = Mathf.InverseLerp (topsoilTailEndSlope, topsoilTailStartSlope, angle);
			}
			else {
				flatness[i] = 1f;
			}
		}
	}

	private const float topsoilTailEndSlope = 45f;
	private const float topsoilTailStartSlope = 25f;
}
