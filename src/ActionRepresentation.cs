/*
 * Picks which facing-direction representation of one action is visible by matching the requested
 * facing against a list of direction vectors. Show and Hide only set a flag and forward it to the
 * current child. FinaliseShowHide is a separate call, so callers set every flag first and finalise
 * afterwards. SetDirection requires the action to be shown and swaps children only when the best
 * match changes. It then passes the movement direction on so that child can choose its own
 * animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionRepresentation : MonoBehaviour
{
	public List<FacingDirectionActionRepresentation> facingDirectionRepresentations = new List<FacingDirectionActionRepresentation>();
	public List<Vector3> directionFacing = new List<Vector3>();
	
	FacingDirectionActionRepresentation _currentFacingDirectionAction;
	bool _shown;

	void Start()
	{
        // A single representation needs no vectors, because an empty vector list makes
        // SetDirection fall back to index 0.
        if (facingDirectionRepresentations.Count > 1 && facingDirectionRepresentations.Count != directionFacing.Count)
        {
            throw new Exception(gameObject.name + ": If supplying more than one facing direction representation for this action, you must provide a matching number of facing direction vectors so the correct animation can be chosen.");
        }

		foreach (FacingDirectionActionRepresentation facingDirectionAction in facingDirectionRepresentations)
		{
			facingDirectionAction.Hide();
		}
	}
	
	public void Hide()
	{
        if (_currentFacingDirectionAction != null)
        {
		    _currentFacingDirectionAction.Hide();
        }
		
		_shown = false;
	}
	
	public void Show()
	{
        if (_currentFacingDirectionAction != null)
        {
		    _currentFacingDirectionAction.Show();
        }
		
		_shown = true;
	}
	
	public void FinaliseShowHide()
	{
        if (_currentFacingDirectionAction != null)
        {
		    _currentFacingDirectionAction.FinaliseShowHide();
        }
	}
	
	public void SetDirection(Vector3 facingDirection, Vector3 movementDirection)
	{
		if (!_shown)
		{
			throw new Exception(gameObject.name + ": Why are you setting the direction for an action representation which isn't shown?");
		}
		
		// The start value of highestDot never matters because the first vector is always taken.
		// Later vectors win only on a strictly larger dot, so ties keep the earlier index.
		// Example: vectors (1,0,0) and (-1,0,0) with facing (0.6,0,0.8) give dots 0.6 and -0.6, so
		// index 0 is chosen.
		float highestDot = 0f;
		int bestAnimationIndex = -1;
		
		for (int i = 0; i < directionFacing.Count; i++)
		{
			float dotValue = Vector3.Dot(directionFacing[i].normalized, facingDirection);
			
			if (bestAnimationIndex == -1 || dotValue > highestDot)
			{
				bestAnimationIndex = i;
				highestDot = dotValue;
			}
		}
		
		if (bestAnimationIndex == -1)
		{
			bestAnimationIndex = 0;
		}
		
		if (_currentFacingDirectionAction != facingDirectionRepresentations[bestAnimationIndex])
		{
			ChangeFacingDirectionRepresentation(facingDirectionRepresentations[bestAnimationIndex]);
		}
		
		_currentFacingDirectionAction.SetDirection(movementDirection);
	}
	
	/* Private methods */
	
	void ChangeFacingDirectionRepresentation(FacingDirectionActionRepresentation newFacingDirectionAction)
	{
        if (_currentFacingDirectionAction != null)
        {
		    _currentFacingDirectionAction.Hide();
        }
		
		newFacingDirectionAction.Show();
		
        if (_currentFacingDirectionAction != null)
        {
		    _currentFacingDirectionAction.FinaliseShowHide();
        }
		
		newFacingDirectionAction.FinaliseShowHide();
		
		_currentFacingDirectionAction = newFacingDirectionAction;
	}
}
