/*
 * Base for plant buds that records their plant properties, root, life span and display state in
 * Init. SetLifeInstant routes to the overridable SetLifeMineInstant, which does nothing here.
 */
using UnityEngine;

public abstract class PlantBudBase : StartUpShutDownBehaviour {

	public virtual void Init( PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd )
	{
		ThePlantProperties = thePlantProperties;

		MyRoot = myRoot;
		
		IsShown = true;
		
		ScaleMultiplier = 1f;
		
		LifeStart = lifeStart;
		
		LifeEnd = lifeEnd;
		
		LocalScale = 1f;
		
		// Reseeds Unity's global random generator from MySeed, so random draws a subclass makes
		// after this call repeat for the same seed.
		Random.seed = MySeed;

		// All fields are already set when this check logs and returns.
		if ( MyTransform  == null )
		{
			Debug.LogError( "Cannot expand plant bud which hasn't been started: " + this.name );
			return;
		}		
	}
	
	public int Order
	{
		get; set;
	}
	
	public int NodeDepth
	{
		get; set;
	}

	public  PlantProperties ThePlantProperties
	{
		get; protected set;
	}


	public PlantRoot MyRoot
	{
		get; protected set;
	}

	public float LocalScale
	{
		get;
		protected set;
	}

	public float ScaleMultiplier
	{
		get;
		protected set;
	}

	public float LifeStart
	{
		get;
		private set;
	}

	public float LifeEnd
	{
		get;
		private set;
	}

	public bool IsShown
	{
		get;
		protected set;
	}

	public abstract void EndLife();


	protected virtual void Hide()
	{
		IsShown = false;
	}

	protected virtual void Show()
	{
		IsShown = true;
	}

	public virtual void SetLifeMineInstant( float life )
	{
	}

	public virtual void SetLifeInstant( float life )
	{
		SetLifeMineInstant( life );
	}
}
