using UnityEngine;

[RequireComponent(typeof(PlanetInstance))]
public class PlanetSlicedGenerator : MonoBehaviour
{
	/// <summary>
	/// Minimum seconds between regenerations; a new change is acted on only once it is more than
	/// this past the last generation.
	/// </summary>
	private const float genDelay = 1;

	public int sliceCount = 16; // number of game objects slices will be inserted into
	public int sliceSubSteps = 8; // minimum number of divisions for a slice
	public int sliceDepthSteps = 3; // number of divisions along the slice's depth

	public float frontScale = 0.8f; // how much the front (outer) edge of the slice is scaled
	public float backScale = 0.7f;  // how much the rear (inner) edge of the slice is scaled

	public float depthAngle = 25f;  // the angle from the root of each slice to the front and the rear
	
	public GameObject grassPrefab;
	public Material material;
	
	private PlanetSlice[] slices;
	private GameObject[] meshObjs;

	private PlanetInstance instance;

	/// <summary>
	/// Starts at -2 so the first change seen after Start passes the genDelay check.
	/// </summary>
	private float lastGenTimeStamp = -2;
	
	void Start()
	{
		instance = GetComponent<PlanetInstance>();
	}
	
	void Update()
	{
		// Waits for the noise module as well, since MakeEm cannot build slices without it.
		if (lastGenTimeStamp < instance.LastChangeTimeStamp && lastGenTimeStamp + genDelay < Time.timeSinceLevelLoad && instance.NoiseModule != null)
		{
			lastGenTimeStamp = instance.LastChangeTimeStamp;
			Regenerate();
		}
	}
		
	public void Regenerate()
	{
		// Old slices are destroyed before new ones are built so each regeneration leaves exactly
		// sliceCount children.
		ClearEm();
		MakeEm();
		if (grassPrefab != null)	SpawnGrass();
	}
	
	private void ClearEm ()
	{
		if (meshObjs == null)	return;
	
		for (int i = 0; i < meshObjs.Length; i++)
		{	
			// Destroy is deferred to the end of the frame, so the old objects still exist while
			// the new ones are made.
			Object.Destroy(meshObjs[i]);
		}
		slices = null;
	}
	
	private void MakeEm ()
	{
		var module = instance.NoiseModule;
		
		if (module == null) { Debug.Log("No noise!"); return; }
		
		slices = new PlanetSlice[sliceCount];
			
		// Each slice covers an equal arc; with 16 slices each spans 22.5 degrees.
		float angleStep = 360.0f / (float) sliceCount;
		
		for (int i = 0; i < sliceCount; i++)
		{
			slices[i] =  new PlanetSlice(
				instance,
				Vector3.forward,
				Vector3.up,
				angleStep * i, angleStep * (i + 1),
				-depthAngle, depthAngle,
				sliceSubSteps, sliceDepthSteps,
				frontScale, backScale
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
			meshFilter.mesh.vertices	= slices[i].GetVerticies();
			meshFilter.mesh.normals		= slices[i].GetNorms();
			meshFilter.mesh.uv			= slices[i].GetUVs();
			meshFilter.mesh.uv1			= slices[i].GetUVs();
			// Triangles are set after vertices so their indices refer to a filled vertex array.
			meshFilter.mesh.SetTriangles(slices[i].GetTriangles(), 0);
			
			//Put a renderer on it
			MeshRenderer meshRenderer	    = meshObjs[i].AddComponent<MeshRenderer>();
			meshRenderer.renderer.material	= material;
			
			//Add a collider
			meshObjs[i].AddComponent<MeshCollider>();
		}
	}
	
	void SpawnGrass()
	{
		GameObject[] grassBlade = new GameObject[sliceCount];
		
		for (int i = 0; i < sliceCount; i++)
		{
			Vector3[] verts = slices[i].GetVerticies();
			// Uses every third vertex starting from index 1, so a 30-vertex slice gets 10 grass
			// objects.
			for (int j = 1; j < verts.Length; j+=3)
			{
				Vector3 norm = instance.SampleNormalForLocalPoint(verts[j], 0.3f);
				Vector3 spawnPosition = instance.SampleSurfacePointLocal(verts[j]);
				
				Quaternion rot = new Quaternion();
				rot.SetFromToRotation(new Vector3(0,1,0), norm);
				
				// The array keeps only the latest blade per slice; it is used just to parent that
				// blade.
				grassBlade[i] = Instantiate(grassPrefab, spawnPosition, rot) as GameObject;
				
				Transform sliceTransform = meshObjs[i].transform;
				Transform bladeTransform = grassBlade[i].transform;
	
				// Parenting to the slice means ClearEm also removes the grass when it destroys the
				// slice.
				bladeTransform.parent = sliceTransform;
			}
		}
	}
}
