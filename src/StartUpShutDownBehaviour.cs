using UnityEngine;

/// <summary>
/// Base for behaviours that live on recycled items. The item's RecycleableItem calls OnStartUp each
/// time a RecyclingCentre hands it out and OnShutDown each time it goes back, so state is set there
/// rather than in Awake or Start.
/// </summary>
public abstract class StartUpShutDownBehaviour : MonoBehaviour {

	public Transform MyTransform { get; private set; }

	/// <summary>
	/// Null for behaviours placed in a scene rather than taken from a recycling centre.
	/// </summary>
	public RecycleableItem MyRecycleableItem { get; private set; }

	public int MySeed { get; private set; }

	public virtual void OnStartUp (RecycleableItem ri, int seed)
	{
		MyTransform = transform;
		MyRecycleableItem = ri;
		MySeed = seed;
	}

	public virtual void OnShutDown ()
	{
	}

	/// <summary>
	/// Behaviours placed in a scene start themselves up, with seed 0. Items from a recycling centre
	/// have been started up by then.
	/// </summary>
	void Start ()
	{
		if (MyTransform == null) {
			OnStartUp (null, 0);
		}
	}
}
