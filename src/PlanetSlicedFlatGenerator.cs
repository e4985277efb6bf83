/*
 * Rebuilds a planet as a ring of flat slab meshes whenever its PlanetInstance reports a newer
 * noise change. Regenerate destroys the old slab objects, builds one PlanetSliceFlat per angular
 * slice and wraps each in a child object with a filter, plus an optional renderer and collider,
 * then optionally places grass prefabs along each slab.
 */
using UnityEngine;

[RequireComponent (typeof(PlanetInstance))]
public class PlanetSlicedFlatGenerator : MonoBehaviour {
    private const float genDelay = 1f;

    public GameObject grassPrefab;

	public Material material;
	private PlanetSliceFlat[] slices;
	private GameObject[] meshObjs;
	private PlanetInstance instance;


    public bool includeRenderer = true;
    public bool includeCollision = true;
    public int sliceCount = 16;
    public int sliceSubSteps = 8;
    public float sliceDepth = 10;
    /// <summary>
    /// Starting at -2 lets the first change build at once, since -2 + genDelay lies below any level
    /// time.
    /// </summary>
    private float lastGenTimeStamp=- 2;
	// Use this for initialization
	void Start () {
		instance = GetComponent<PlanetInstance>();
	}
	
	// Update is called once per frame
	void Update () {
        // lastGenTimeStamp holds the change time, not the build time: a change at 5 builds at
        // once, and a later one at 5.4 waits until the level clock passes 6.
        if (lastGenTimeStamp < instance.LastChangeTimeStamp && lastGenTimeStamp + genDelay < Time.timeSinceLevelLoad && instance.NoiseModule != null)
        {
            lastGenTimeStamp = instance.LastChangeTimeStamp;
            Regenerate();
        }
	}
	
	public void Regenerate()
	{
		ClearEm();
		MakeEm();
		// Grass is placed after the slabs exist, since it reads their vertices and parents itself
		// to them.
		if(grassPrefab != null)
		{
			SpawnGrass();
		}
	}
	
	private void ClearEm()
	{
		if(meshObjs == null)
		{
			return;
		}
		for(int i=0; i<meshObjs.Length; i++)
		{
			Object.Destroy(meshObjs[i]);
		}
		slices = null;
	}
	private void MakeEm()
	{
		//find noise module
        LibNoise.Unity.ModuleBase noiseModule = instance.NoiseModule;

		if(noiseModule == null)
		{
			Debug.Log("No noise!");
			return;
		}
		
		slices = new PlanetSliceFlat[sliceCount];
		// 16 slices give 22.5 degrees each; slice i covers 22.5 * i to 22.5 * (i + 1) about the z
		// axis, starting from up.
		float sliceAngle = 360f / sliceCount;
		for(int i=0; i<sliceCount; i++)
		{
            slices[i] = new PlanetSliceFlat(instance, Vector3.forward, Vector3.up, sliceAngle * i, sliceAngle * (i + 1), sliceDepth, sliceSubSteps);
		}
		
		//create mesh first!
		meshObjs = new GameObject[sliceCount];
		for(int i=0; i<sliceCount; i++)
		{
			meshObjs[i] = new GameObject("Slice: " + (i));
			Transform meshObjTransform = meshObjs[i].transform;
			meshObjTransform.parent = transform;
			meshObjTransform.localPosition = Vector3.zero;
			meshObjTransform.localScale = Vector3.one;
			meshObjTransform.localRotation = Quaternion.identity;
			
			MeshFilter mf = meshObjs[i].AddComponent<MeshFilter>();
			mf.mesh.vertices = slices[i].GetVerticies();
			mf.mesh.normals = slices[i].GetNorms();
			mf.mesh.uv = slices[i].GetUVs();
			mf.mesh.uv1 = slices[i].GetUVs();
			// PlanetSliceFlat gives a plain triangle list, not a strip.
			mf.mesh.SetTriangles(slices[i].GetTriangles(), 0);
			
            if (includeRenderer)
            {
                //add renderer to make it visible
                MeshRenderer mr = meshObjs[i].AddComponent<MeshRenderer>();
                mr.renderer.material = material;
            }

            if (includeCollision)
            {
                //add collision
                meshObjs[i].AddComponent<MeshCollider>();
            }
		}	
	}
	
	private void SpawnGrass()
	{
		((GrassTuff)grassPrefab.GetComponent(typeof(GrassTuff))).InitGrassMesh();
		GameObject[] grass = new GameObject[sliceCount];
		for(int i=0; i<sliceCount; i++)
		{
			Vector3[] verts = slices[i].GetVerticies();
            // Indices 0 and 1 are the slab's end-cap centres and each step adds a front and back
            // pair, so j = 2, 10, 18… picks the front vertex of every fourth step; eight sub-steps
            // make 18 vertices and give j = 2 and 10.
            for (int j = 2; j < verts.Length; j += 8)
			{
                Vector3 norm = instance.SampleNormalForLocalPoint(verts[j], 0.3f);
				// Dropping z keeps the grass tilted only within the planet's flat plane.
				if(norm.z != 0)
				{
					norm.z = 0;
					norm.Normalize ();
				}

                Vector3 spos = instance.SampleSurfacePointLocal(verts[j]);

				Quaternion toRotation;
				toRotation = new Quaternion();
				toRotation.SetFromToRotation(new Vector3(0, 1, 0), norm);
				grass[i] = (GameObject)GameObject.Instantiate(grassPrefab);

				Transform sliceTransform = meshObjs[i].transform;
                Transform grassTransform = grass[i].transform;
                grassTransform.position = spos;
                grassTransform.rotation = toRotation;
				// Each copy becomes a child of its slice object.
				grassTransform.parent = sliceTransform;
			}
		}
	}
}
