using UnityEngine;

[RequireComponent (typeof(PlanetInstance))]
public class PlanetCubeMappedGenerator : MonoBehaviour {

	public Material material;
	private CubeFace[] cubefaces;
	private GameObject[] meshObjs;
	private PlanetInstance instance;

	private int subdivisions = 16;
	public int Subdivisions
	{
		get{
			return subdivisions;
		}
		set{
			subdivisions = value;
		}
	}
    public float genDelay= 1;
    /// <summary>
    /// Starting at -2 with genDelay 1 lets a change stamp of 0 pass the check on the first frame.
    /// </summary>
    private float lastGenTimeStamp= -2;

	// Use this for initialization
	void Start () {
		instance = GetComponent<PlanetInstance>();
	}
	
	// Update is called once per frame
	void Update () {
        // A change less than genDelay after the last built one waits until genDelay has passed
        // since that one, then is built.
        if (lastGenTimeStamp < instance.LastChangeTimeStamp && lastGenTimeStamp + genDelay < Time.timeSinceLevelLoad)
        {
            lastGenTimeStamp = instance.LastChangeTimeStamp;
            Regenerate();
        }
	}

	public void Regenerate()
	{
		ClearEm();
		MakeEm();
	}

	private void ClearEm()
	{
		if(meshObjs == null)
		{
			return;
		}
		for(int i=0; i<meshObjs.Length; i++)
		{
			// Destroy is deferred to the end of the frame, so the old faces still exist while the
			// new ones are built.
			Object.Destroy(meshObjs[i]);
		}
		cubefaces = null;
	}
	private void MakeEm()
	{
		//find noise module
		LibNoise.Unity.ModuleBase noiseModule = instance.NoiseModule; //find the noisemoule

		if(noiseModule == null)
		{
			Debug.Log("No noise!");
			return;
		}
		
		int faceCount = 6;
		cubefaces = new CubeFace[faceCount];
		for(int i=0; i<faceCount; i++)
		{
			// The cast relies on CubeFaceType having the values 0 to 5.
			cubefaces[i] = new CubeFace((CubeFaceType)i, instance, subdivisions);
		}
		
		//create mesh first!
		meshObjs = new GameObject[faceCount];
		for(int i=0; i<faceCount; i++)
		{
			meshObjs[i] = new GameObject("Face:" + ((CubeFaceType)i).ToString());
			Transform meshObjTransform = meshObjs[i].transform;
			meshObjTransform.parent = transform;
			meshObjTransform.localPosition = Vector3.zero;
			meshObjTransform.localScale = Vector3.one;
			meshObjTransform.localRotation = Quaternion.identity;
			
			MeshFilter mf = meshObjs[i].AddComponent<MeshFilter>();
			// Vertices go in before the strip so its indices are in range.
			mf.mesh.vertices = cubefaces[i].GetVerticies();
			mf.mesh.normals = cubefaces[i].GetNorms();
			mf.mesh.uv = cubefaces[i].GetUVs();
			mf.mesh.uv1 = cubefaces[i].GetUVs();
			// CubeFace returns strip indices, not a triangle list.
			mf.mesh.SetTriangleStrip(cubefaces[i].GetTriangles(), 0);
			
			//add renderer to make it visible
			MeshRenderer mr = meshObjs[i].AddComponent<MeshRenderer>();
			mr.renderer.material = material;
			
			//add collision
			meshObjs[i].AddComponent<MeshCollider>();
		}	
	}
}
