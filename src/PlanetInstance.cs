/*
 * Holds one planet's noise settings and turns directions from the planet centre into surface
 * points and normals. ApplyNoiseModule stores the noise module, radius, noise scale and a change
 * timestamp, which the mesh generators poll to rebuild. A static list of planets registered in
 * Start lets other code ask for the planet whose approximate surface lies nearest a point.
 */
using UnityEngine;
using System.Collections.Generic;
using LibNoise.Unity;

public class PlanetInstance : MonoBehaviour 
{

    public bool TrackAsPlanet = true;

	#region FindNearestPlanetInstance
    /// <summary>
    /// Filled by Start only when TrackAsPlanet is set; destroyed planets compare equal to null
    /// under Unity and are pruned during the search.
    /// </summary>
    static private List<PlanetInstance> planetInstances = new List<PlanetInstance>();
	static public PlanetInstance FindNearestPlanetInstance(Vector3 point)
	{
		float nearestDist = 0;
		int nearestIndex = -1;
		for(int i = 0; i<planetInstances.Count; i++)
		{
			if(planetInstances[i] == null)
			{
				planetInstances.RemoveAt(i);
				i--;
				continue;
			}
			float dist = planetInstances[i].GetApproximateDistanceToPlanetSurface(point);
			// The first live entry always wins, then any closer one replaces it; with no live
			// entries the method returns null.
			if(nearestIndex == -1 || dist < nearestDist)
			{
				nearestIndex = i;
				nearestDist = dist;
			}
		}
		if(nearestIndex != -1)
			return planetInstances[nearestIndex];
		return null;
	}
	#endregion
	
	#region Noise stuff
	public Transform MyTransform
	{
		get;
		private set;
	}

	public ModuleBase NoiseModule{get; private set;} //the noise module to apply

    public float BaseRadius{get; private set;} //the base radius of the planet
    public float NoiseScale{get; private set;} //how much the radius can deviate from the noise.
    public Vector3 NoiseSampleOffset {get; private set;}
    public float LastChangeTimeStamp {get; private set;}
	#endregion


	// Use this for initialization
	void Start () {
		MyTransform = transform;
        if (!planetInstances.Contains(this) && TrackAsPlanet)
            planetInstances.Add(this);
	}

    public void ApplyNoiseModule(LibNoise.Unity.ModuleBase newModule, float baseRadius, float noiseScale, Vector3 noiseSampleOffset)
    {
        NoiseModule = newModule;
        BaseRadius = baseRadius;
        NoiseScale = noiseScale;
        NoiseSampleOffset = noiseSampleOffset;
        // Generators compare this stamp with their last build to decide when to regenerate.
        LastChangeTimeStamp = Time.timeSinceLevelLoad;
		Folk.ForcePushAllFolkAbovePlanet(this);
    }

    public float GetApproximateDistanceToPlanetSurface(Vector3 point)
    {
        // The surface is treated as a sphere halfway through the noise range: radius 25 and scale
        // 1 give 25.5, so a point 30 away reports 4.5, and points inside give negative values.
        float approxRad = BaseRadius + 0.5f*NoiseScale;
        Vector3 direction = point - MyTransform.position;
        float dist = direction.magnitude - approxRad;
        return dist;
    }

	public float SampleHeightLocal(Vector3 localPoint)
    {
        return SampleSurfacePointLocal(localPoint).magnitude;
    }

    public float SampleHeightWorld(Vector3 worldPoint)
    {
        Vector3 localPoint = MyTransform.InverseTransformPoint(worldPoint);
        return SampleHeightLocal(localPoint);
    }

    public Vector3 SampleSurfacePointWorld(Vector3 worldPoint)
    {
        Vector3 localPoint = MyTransform.InverseTransformPoint(worldPoint);
        Vector3 newPoint = SampleSurfacePointLocal(localPoint);
        Vector3 returnValue = MyTransform.TransformPoint(newPoint);
        return returnValue;
    }

	/// <summary>
	/// Without a noise module every sample collapses to the origin.
	/// </summary>
	public Vector3 SampleSurfacePointLocal(Vector3 localPoint)
	{
		if(NoiseModule == null)
			return Vector3.zero;
		Vector3 normalizedVector = localPoint.normalized;
		Vector3 baseVector = normalizedVector * BaseRadius;
        // Noise is read at the point on the base sphere and pushes it out along the same
        // direction: radius 25, noise 0.4 and scale 2 give a surface at 25.8.
        Vector3 noisePath = normalizedVector * (float)NoiseModule.GetValue(baseVector);
		Vector3 newPoint = baseVector + noisePath*NoiseScale;
		return newPoint;
	}

	public Vector3 SampleUVForLocalPoint(Vector3 localPoint)
	{
		return Vector3.one;
	}
	/// <summary>
	/// The normal is estimated by tilting the direction by ±accuracy degrees about two axes
	/// perpendicular to it, sampling the surface at the four tilted directions and crossing the two
	/// chords between opposite samples.
	/// </summary>
	public Vector3 SampleNormalForLocalPoint(Vector3 localPoint, float accuracy)
	{
		Vector3 forwardVector = Vector3.up;
		// The cross product with a parallel vector is zero, so up is swapped for right when the
		// point lies exactly along up or down.
		if(Mathf.Abs(Vector3.Dot(forwardVector, localPoint.normalized)) == 1)
		{
			forwardVector = Vector3.right;
		}
		// x and y are perpendicular to the point and to each other, giving the two tilt axes.
		Vector3 x = (Vector3.Cross(localPoint, forwardVector)).normalized;
		Vector3 y = (Vector3.Cross(localPoint, x)).normalized;
		
		//sample points
		Vector3 ldx_a = Quaternion.AngleAxis(accuracy, x) * localPoint;
		Vector3 ldx_b = Quaternion.AngleAxis(-accuracy, x) * localPoint;
		Vector3 ldx_c = Quaternion.AngleAxis(accuracy, y) * localPoint;
		Vector3 ldx_d = Quaternion.AngleAxis(-accuracy, y) * localPoint;
		
        Vector3 p_a = SampleSurfacePointLocal(ldx_a);
        Vector3 p_b = SampleSurfacePointLocal(ldx_b);
        Vector3 p_c = SampleSurfacePointLocal(ldx_c);
        Vector3 p_d = SampleSurfacePointLocal(ldx_d);
		
		Vector3 z = p_b - p_a;
		Vector3 r = p_d - p_c;
		Vector3 f = Vector3.Cross(z, r).normalized;
		
		return f;
	}
}
