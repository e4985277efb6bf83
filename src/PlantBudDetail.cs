/*
 * Attaches a bud to its root, orients it, and shows one level-of-detail child at a time according
 * to its scaled life. Init needs MyTransform set by startup. It parents the bud to the root,
 * stores its rest position and twist offsets, and picks a side. SetLifeMineInstant stores the life
 * value that Animate then uses to slide the bud out from the root and sway it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PlantBudDetail : PlantBudBase 
{
	
	public static Color DRIED_COLOUR = new Color(0.60f, 0.53f, 0.40f);

	public PlantDetailSideSelection sideSelection;
	public float baseAngle = 20f;
	public float preferredOrientation = 180;
	public float preferenceScale = 0.4f;

	public List<GameObject> 	subElements  		= new List<GameObject>();
	public List<float>			subElThresholds		= new List<float>();

	public List<PlantBitTwister> twisters  		= new List<PlantBitTwister>();

	protected float ActualScale
	{
		get; private set;
	}
	
	public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd )
	{
		base.Init( thePlantProperties, myRoot, lifeStart, lifeEnd );

		if ( MyRoot != null )
		{
			MyTransform.parent = MyRoot.MyTransform;
			
			MyRoot.AddDetail( this );
			
			localPosStart = Vector3.zero;
			localPosEnd = MyTransform.localPosition;
			// This is the offset a point gets when turned about z by its distance times
			// twistAmount degrees. For (0,2,0) and twistAmount 1 that is a 2° turn, giving about
			// (-0.07, 0, 0).
			localTwistPos = Quaternion.AngleAxis( localPosEnd.magnitude * ThePlantProperties.twistAmount, Vector3.forward) * localPosEnd - localPosEnd;
			localTwistNeg = Quaternion.AngleAxis( -localPosEnd.magnitude * ThePlantProperties.twistAmount, Vector3.forward) * localPosEnd - localPosEnd;
			
			
			switch ( sideSelection )
			{
			case PlantDetailSideSelection.RandomSide:
				MyTransform.localRotation = Quaternion.Euler(0,0, baseAngle * (Random.value < 0.5f ? -1f : 1f ) ) * MyTransform.localRotation;
				break;
			case PlantDetailSideSelection.BestForOrientation:
				
				// Tips the bud by baseAngle toward whichever of its sides, right or left, points
				// more along the preferred direction.
				MyTransform.localRotation = Quaternion.Euler(0,0, baseAngle * -Mathf.Sign(Vector3.Dot(Quaternion.Euler( 0,0,preferredOrientation ) * Vector3.up, MyTransform.localRotation * Vector3.right ) ) ) * MyTransform.localRotation;
				break;
			}
			
			// Then pulls the rotation a fraction preferenceScale (0.4 by default) of the way
			// toward the preferred orientation.
			MyTransform.localRotation = Quaternion.Lerp( MyTransform.localRotation, Quaternion.Euler(0,0, preferredOrientation) , preferenceScale);
		}
	}
	
	public override void SetLifeMineInstant( float life )
	{
		currentLife = life;
		ActualScale = currentLife * ScaleMultiplier;
		
		for ( int i = 0; i < Mathf.Min(subElements.Count,subElThresholds.Count); i++ )
		{
			// Child i is active only while ActualScale lies in [threshold i, threshold i+1), and
			// the last child is open-ended. With thresholds {0, 0.3, 0.7} and scale 0.5, only
			// child 1 shows.
			bool actThisLod = ActualScale >= subElThresholds[i] && ( i + 1 < subElThresholds.Count ? ActualScale < subElThresholds[i+1] : true) ;
			
			if ( actThisLod && !subElements[i].activeSelf )
			{
				subElements[i].SetActive(true);
			}
			else if ( !actThisLod && subElements[i].activeSelf)
			{
				subElements[i].SetActive(false);
			}
		}
	}

	Vector3 localPosStart;
	Vector3 localPosEnd;
	Vector3 localTwistPos;
	Vector3 localTwistNeg;

	float currentLife = 0;
	
	public virtual void Animate( float twistVal, float health )
	{
		if ( twistVal > 0 )
		{
			MyTransform.localPosition = Vector3.Lerp( localPosStart, localPosEnd, currentLife ) + localTwistPos * twistVal * currentLife;
		}
		else
		{
			// twistVal is negative here, so the offset is localTwistNeg times its magnitude.
			MyTransform.localPosition = Vector3.Lerp( localPosStart, localPosEnd, currentLife ) + -localTwistNeg * twistVal * currentLife;
		}
		
		for ( int i = 0; i < twisters.Count; i ++)
		{
			if ( twisters[i].gameObject.activeInHierarchy )
				twisters[i].Animate();
		}
	}
}
