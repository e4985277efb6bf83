/*
 * Builds a planet's surface as a ring of mesh slices and places detail objects on it, rebuilding
 * after the PlanetInstance reports a change. Update starts the Regenerate coroutine, which
 * destroys the previous slice objects. PrepGeomData then traces the surface around sliceAxis and
 * fills the shared arrays of outer and inner points, normals, UVs, flatness and waterness. MakeEm
 * cuts those arrays into sliceCount slice meshes, and SpawnDetails walks the outer trace to place
 * recycled details, so both must run after PrepGeomData has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(PlanetInstance))]
[RequireComponent(typeof(PlanetType))]
public class PlanetSlicedShuStyleGenerator : MonoBehaviour
{
	private const float genDelay = 1;

	public float topsoilDepth  = 5;
	public float topsoilTailStartSlope = 25;
	public float topsoilTailEndSlope = 45;
	public float waterLevel = 150;
	public float waterShoreDepth = 2;
	
	public int sliceCount = 16; // number of game objects slices will be inserted into
	public float sliceDepth = 10; // radial roundness
	public Vector3 sliceAxis = Vector3.forward; // axis the slices rotate about the planet
	public Vector3 referenceVector = Vector3.up; // a vector, projected onto a 2d plane perpendicular to the sliceAxis, a unit vector from which slice angles are measured
	
	public Material material;

	public float rendererResolution = 0.5f;
	public float collisionResolution = 1.5f;

	/// <summary>
	/// The detail lists are parallel: SpawnDetails loops over detailRCName.Count and reads every
	/// other list at the same index, so each list needs at least that many entries.
	/// </summary>
	public List<string> detailRCName = new List<string>();
	public List<float> detailPerlinFreq = new List<float>();
	public List<float> detailPerlinThreshold = new List<float>();
	public List<float> detailHeightOffsetMin = new List<float>();
	public List<float> detailHeightOffsetMax = new List<float>();
	public List<int> detailVertStep = new List<int>();
	public List<float> detailFlattnessSensitivity = new List<float>();
	public List<WaterPlacementType> detailUnderwater = new List<WaterPlacementType>();
	public List<bool> detailOrientToSurface = new List<bool>();
	public List<int> detailRows = new List<int>();
	public List<float> detailRowOffset = new List<float>();

	public bool includeRenderer = true;
	public bool includeCollision = true;

	//Geom data
	private float[] flattnessRend;
	private float[] waternessRend;
	private float[] distanceOuterRend;
	private float[] distanceInnerRend;
	private Vector3[] vertsOuterRend;
	private Vector3[] vertsInnerRend;
	private Vector3[] normsRend;
	private Vector2[] UVsInnerRend;
	private Vector2[] UVsOuterRend;
	private int stepsRend;
	
	private PlanetSliceShuStyleRend[] slicesRend;
	private GameObject[] meshObjs;

	private PlanetInstance instance;
	private PlanetType planetType;

	/// <summary>
	/// Starting at -2 keeps the genDelay test true from level load, so the first change that is
	/// seen gets built without waiting.
	/// </summary>
	private float lastGenTimeStamp = -2;

	private IEnumerator PrepGeomData() {
		// Ask for high rez data at the outer border
		float circumference = instance.BaseRadius * 2 * Mathf.PI;
		// Steps are sized by the base circumference, not by the sampled surface. For example, a
		// base radius of 100 and a resolution of 0.5 give 628.3 / 0.5, truncated to 1256 desired
		// steps.
		int desiredStepsRend = (int) (circumference / rendererResolution);
		stepsRend = MathHelpers.NearestMultipleOfOver(desiredStepsRend, sliceCount);
		yield return null;
		TracePlanet(stepsRend, out vertsOuterRend, out normsRend);
		yield return null;
		
		// Get a value at each point that states how flat it is internally
		CalcFlatnessValues(stepsRend, out flattnessRend);
		yield return null;

		// Get a value at each point that states how in the water it is internally
		CalcWaternessValues(stepsRend, out waternessRend);
		yield return null;

		// Project that value inward and make another trace
		float[] projection = new float[flattnessRend.Length];
		for (int i = 0; i < flattnessRend.Length; i++)
		{
			projection[i] = flattnessRend[i];
		}
		ProjectTraceInward(vertsOuterRend, projection, out vertsInnerRend);
		yield return null;
		
		//  Find real distances between each pair on each trace
		float[] innerDistances = TallyRealDistances(vertsInnerRend);
		float[] outerDistances = TallyRealDistances(vertsOuterRend);
		
		UVsInnerRend = new Vector2[innerDistances.Length];
		UVsOuterRend = new Vector2[outerDistances.Length];
		
		// U counts trace points, one unit per point, while V is 0 on the inner trace and 0.5 on
		// the outer one, so the band between the traces maps onto the first half of V.
		float totalDistInner = 0;
		float totalDistOuter = 0;
		
		for (int i = 0; i < innerDistances.Length; i++)
		{
			UVsInnerRend[i] = new Vector2(totalDistInner, 0);
			UVsOuterRend[i] = new Vector2(totalDistOuter, 0.5f);
			totalDistInner++;
			totalDistOuter++;
		}
		
		
		yield return null;
	}

	private void TracePlanet (int steps, out Vector3[] surfaceVerts, out Vector3[] surfaceNorms)
	{
		// Ensure steps is the items in each slice
		surfaceVerts = new Vector3[steps];
		surfaceNorms = new Vector3[steps];

		float totalAngle = 360f;
		float stepAngle = totalAngle / steps;
		
		for (int i = 0; i < steps; i++)
		{
			// The angle grows by 360/steps per point, so 1256 steps place the points about 0.29
			// degrees apart, starting at referenceVector.
			Vector3 direction = Quaternion.AngleAxis(stepAngle * i, sliceAxis) * referenceVector;
			Vector3 pointOnSurface = instance.SampleSurfacePointLocal(direction);
				
			surfaceVerts[i] = pointOnSurface;

			surfaceNorms[i] = instance.SampleNormalForLocalPoint(direction, 0.05f);
			// Dropping z keeps the normal in the XY plane, which is the plane of the trace when
			// sliceAxis is the default forward axis.
			surfaceNorms[i].z = 0;
		}
	}
	
	private void CalcFlatnessValues (int steps, out float[] flatness)
	{
		// Flatness is calculated as a straight interpolation between topsoilTailEndSlope and topsoilTailStartSlope
		flatness = new float[steps];

		float totalAngle = 360f;
		float stepAngle = totalAngle / steps;
		
		for (int i = 0; i < steps; i++)
		{
			int adjacentStep = i + 1;

			if (adjacentStep == steps) adjacentStep = 0;
			
			// Each value is sampled halfway to the next point. LerpAngle takes the short way round
			// at the wrap, so for the last point it lands between the final angle and 360 rather
			// than halfway back around the circle.
			Vector3 direction = Quaternion.AngleAxis(Mathf.LerpAngle(stepAngle * i,stepAngle * adjacentStep,0.5f), sliceAxis) * referenceVector;
			
			Vector3 norm = instance.SampleNormalForLocalPoint(direction, 0.005f);
			norm.z = 0;
			float angle = Vector3.Angle(direction.normalized, norm);
			
			// With the defaults, a 35 degree angle between the radial direction and the normal
			// gives InverseLerp(45, 25, 35) = 0.5. Any angle over 45 gives 0, and 25 or less gives
			// 1.
			if (angle > topsoilTailEndSlope)
				flatness[i] = 0;
			else if (angle > topsoilTailStartSlope)
				flatness[i] = Mathf.InverseLerp(topsoilTailEndSlope, topsoilTailStartSlope, angle);
			else
				flatness[i] = 1;
		}
	}
	
	private void CalcWaternessValues (int steps, out float[] waterness)
	{
		// Waterness is calculated as a straight interpolation between the top of the shore and the water level
		waterness = new float[steps];
		
		float totalAngle = 360f;
		float stepAngle = totalAngle / steps;
		
		for (int i = 0; i < steps; i++)
		{
			int adjacentStep = i + 1;
			
			if (adjacentStep == steps) adjacentStep = 0;
			
			Vector3 direction = Quaternion.AngleAxis(Mathf.LerpAngle(stepAngle * i,stepAngle * adjacentStep,0.5f), sliceAxis) * referenceVector;
			
			Vector3 mySurfacePos = instance.SampleSurfacePointLocal(direction);
			
			float dist = mySurfacePos.magnitude;

			// Distance is measured from the planet's local origin. With waterLevel 150 and a shore
			// depth of 2, a point at 151 gives 0.5, a point above 152 gives 0, and 150 or below
			// gives 1.
			if (dist > waterLevel + waterShoreDepth)
				waterness[i] = 0;
			else if (dist > waterLevel)
				waterness[i] = Mathf.InverseLerp(waterLevel + waterShoreDepth, waterLevel, dist);
			else
				waterness[i] = 1;
		}
	}
	
	private void ProjectTraceInward(Vector3[] outerTrace, float[] inwardProjections, out Vector3[] innerTrace)
	{
		int steps = outerTrace.Length;
		
		innerTrace = new Vector3[steps];
		
		for (int i = 0; i < steps; i++)
		{
			// Each inner point moves toward the centre by topsoilDepth scaled between 0.3 and 1 by
			// flatness. With a depth of 5, a steep point sinks 1.5 units and a flat one sinks 5.
			innerTrace[i] = outerTrace[i] - Mathf.Lerp(0.3f, 1, inwardProjections[i]) * outerTrace[i].normalized * topsoilDepth;
		}
	}
	
	private float[] TallyRealDistances (Vector3[] trace)
	{
		float[] distances = new float[trace.Length];
		
		for (int i = 0; i < trace.Length; i++)
		{
			int previousStep = i - 1;
			
			if (previousStep == trace.Length)		previousStep = 0;
			// Index 0 wraps to the last point, so the trace is measured as a closed loop, with
			// each entry holding the distance back to its predecessor.
			if (previousStep == -1)					previousStep = trace.Length - 1;
			
			distances[i] = (trace[previousStep] - trace[i]).magnitude;
		}
		
		return distances;
	}
	
	void Start()
	{
		instance = GetComponent<PlanetInstance>();
		planetType = GetComponent<PlanetType>();
	}
	
	void Update()
	{
		// The delay is measured from the change stamp that was last built, not from the current
		// time, and a build only starts once a noise module exists.
		if (lastGenTimeStamp < instance.LastChangeTimeStamp && lastGenTimeStamp + genDelay < Time.timeSinceLevelLoad && instance.NoiseModule != null)
		{
			lastGenTimeStamp = instance.LastChangeTimeStamp;
			// Ends a regeneration still running, with its nested coroutines, before the new one.
			StopAllCoroutines();
			StartCoroutine(Regenerate());
		}
	}

	/// <summary>
	/// The order matters: the old objects go first, then PrepGeomData fills the arrays that both
	/// MakeEm and SpawnDetails read.
	/// </summary>
	public IEnumerator Regenerate()
	{
		ClearEm();
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(PrepGeomData());
		MakeEm();
		yield return StartCoroutine(SpawnDetails());
	}
	
	private void ClearEm ()
	{
		if (meshObjs == null)	return;
		
		for (int i = 0; i < meshObjs.Length; i++)
		{	
			Object.Destroy(meshObjs[i]);
		}
		slicesRend = null;
	}
	
	private void MakeEm ()
	{
		slicesRend = new PlanetSliceShuStyleRend[sliceCount];
			
		// Each slice takes stepsPerSlice + 1 points from its start, so it shares its last point
		// with the next slice's first. With 1264 steps and 16 slices, slice 1 covers points 79 to
		// 158.
		int stepsPerSlice = stepsRend / sliceCount;
		for (int i = 0; i < sliceCount; i++)
		{
			slicesRend[i] =  new PlanetSliceShuStyleRend(
				stepsPerSlice * i, stepsPerSlice + 1,
				stepsRend,
				sliceAxis,
				sliceDepth,
				vertsOuterRend,
				vertsInnerRend,
				normsRend,
				UVsOuterRend,
				UVsInnerRend,
				flattnessRend,
				waternessRend
			);
		}

		meshObjs = new GameObject[sliceCount];
		
		for (int i = 0; i < sliceCount; i++)
		{
			//Make a game object with the right name and everything
			meshObjs[i] = new GameObject("Slice: " + i);
			Transform meshTrans = meshObjs[i].transform;
			meshTrans.parent = transform;
			meshTrans.localPosition	= Vector3.zero;
			meshTrans.localScale = Vector3.one;
			meshTrans.localRotation	= Quaternion.identity;
			
			//Make mesh stuff
			MeshFilter meshFilter = meshObjs[i].AddComponent<MeshFilter>();
			meshFilter.mesh.vertices	= slicesRend[i].GetVerticies();
			meshFilter.mesh.normals		= slicesRend[i].GetNorms();
			meshFilter.mesh.uv	        = slicesRend[i].GetUVs();
			meshFilter.mesh.uv1         = slicesRend[i].GetUVs();
			meshFilter.mesh.uv2         = slicesRend[i].GetUVs2();
			meshFilter.mesh.SetTriangles(slicesRend[i].GetTriangles(), 0);
			
			//Put a renderer on it
			if (includeRenderer)
			{
				MeshRenderer meshRenderer	    = meshObjs[i].AddComponent<MeshRenderer>();
				meshRenderer.renderer.material	= material;
			}
			
			//Add a collider
			if (includeCollision)
			{
				meshObjs[i].AddComponent<MeshCollider>();
			}
			
		}
	}
	
	private IEnumerator SpawnDetails ()
	{
		int seed = planetType.seed;
		// Seeding Random from the planet type ties the flatness rolls and height offsets to the
		// planet's seed.
		Random.seed = seed;
		
		for (int i = 0; i < detailRCName.Count; i++)
		{
			float rowOffsetStart = 0;
			if (detailRows[i] > 0)
			{
				// Rows are centred on the trace plane: 3 rows at an offset of 2 start at 2 and sit
				// at 2, 0 and -2 along sliceAxis.
				rowOffsetStart = detailRowOffset[i] * (detailRows[i] - 1) * 0.5f;
			}
			
			LibNoise.Unity.Generator.Perlin detailPerlin = new LibNoise.Unity.Generator.Perlin();
			detailPerlin.Frequency = detailPerlinFreq[i];
			detailPerlin.Seed = seed;
			
			for (int row = 0; row < detailRows[i]; row++)
			{
				for (int j = 0; j < vertsOuterRend.Length; j = j + detailVertStep[i])
				{
					// Yielding once per candidate point places at most one detail per frame, and
					// the incremented seed gives each candidate its own value for CreateNew.
					yield return null;
					seed++;
					bool inWater = waternessRend[j] > 0;
					bool inDeepWater = waternessRend[j] >= 1;
					// A point qualifies when three tests pass. First, its flatness must beat a
					// random share of the sensitivity: a sensitivity of 0 always passes, while a
					// sensitivity of 1 with flatness 0.5 passes about half the time. Second, the
					// Perlin value must reach the threshold. Third, the water rule must fit, and
					// shore points with waterness between 0 and 1 pass only for Anywhere.
					if (	
					    flattnessRend[j] >= Random.value * detailFlattnessSensitivity[i] &&
						detailPerlin.GetValue(vertsOuterRend[j]) >= detailPerlinThreshold[i] &&
						(
					    detailUnderwater[i] == WaterPlacementType.Anywhere ||
						(!inWater && detailUnderwater[i] == WaterPlacementType.NotInWater) ||
						(inDeepWater && detailUnderwater[i] == WaterPlacementType.OnlyInWater)
						)
					    )
					{
						// The point is lifted along the radial direction by a random height and
						// shifted along sliceAxis to its row.
						Vector3 pos = vertsOuterRend[j] + 
							vertsOuterRend[j].normalized * Random.Range(detailHeightOffsetMin[i], detailHeightOffsetMax[i]) +
							sliceAxis * (rowOffsetStart - detailRowOffset [i] * row);
						
						Quaternion rot;
						if (detailOrientToSurface[i]) rot = Quaternion.FromToRotation(Vector3.up, normsRend[j]);
						else rot = Quaternion.FromToRotation(Vector3.up, vertsOuterRend[j].normalized);
						
						// Rotation is applied after creation, and only when the recycling centre
						// returns an item.
						RecycleableItem ri = RecyclingCentre.CreateNew(detailRCName[i], pos, Quaternion.identity, seed);
						if (ri != null)
						{
							ri.MyTransform.rotation = rot;
						}
						else
						{
							Debug.LogWarning("Could not spawn enough details: " + detailRCName[i]);
						}
					}
				}
			}
		}
		yield return null;
	}
}
