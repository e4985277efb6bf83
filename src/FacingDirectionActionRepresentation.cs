/*
 * Picks which animation handler of one facing direction is visible by matching the requested
 * movement direction against a list of motion vectors. Show and Hide set a flag and forward it to
 * the current handler without finalising. SetDirection requires this representation to be shown
 * and swaps handlers only when the best match changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacingDirectionActionRepresentation : MonoBehaviour
{
	public List<CharacterAnimationHandler> animations = new List<CharacterAnimationHandler>();
	public List<Vector3> directionMotion = new List<Vector3>();
	
	CharacterAnimationHandler _currentAnimHandler;	
	bool _shown;

	void Start()
	{
		// Validate some stuff
        if (animations.Count > 1 && animations.Count != directionMotion.Count)
		{
			throw new Exception(gameObject.name + ": If supplying more than one animation for this facing direction, you must provide a matching number of motion direction vectors so the correct animation can be chosen.");
		}
		
		foreach (CharacterAnimationHandler charAnim in animations)
		{
			charAnim.Hide();
		}
	}
		
	/// <summary>
	/// Shows this animation.
	/// </summary>
	public void Show()
	{
        if (_currentAnimHandler != null)
        {    
		    _currentAnimHandler.Show();
        }
		
		_shown = true;
	}
	
	/// <summary>
	/// Hides this animation.
	/// </summary>
	public void Hide()
	{
        if (_currentAnimHandler != null)
        {    
		    _currentAnimHandler.Hide();
        }
		
		_shown = false;
	}
	
	public void FinaliseShowHide()
	{
        if (_currentAnimHandler != null)
        {
		    _currentAnimHandler.FinaliseShowHide();
        }
	}
	
	/// <summary>
	/// Sets the direction in which this animation should bring the character.
	/// </summary>
	public void SetDirection(Vector3 movementDirection)
	{
		if (!_shown)
		{
			throw new Exception(gameObject.name + ": Why are you setting the direction for an facing-direction action representation which isn't shown?");
		}
		
		float highestDot = 0f;
		int bestAnimationIndex = -1;
		
		for (int i = 0; i < directionMotion.Count; i++)
		{
			float dotValue = Vector3.Dot(directionMotion[i].normalized, movementDirection);
			
			// The first vector is always taken whatever highestDot starts at, and later ones win
			// only on a strictly larger dot. Example: vectors (0,0,1) and (0,0,-1) with movement
			// (0,0,-1) give dots -1 and 1, so index 1 is chosen.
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
		
		if (_currentAnimHandler != animations[bestAnimationIndex])
		{
			ChangeAnimHandler(animations[bestAnimationIndex]);
		}
	}
	
	/* Private methods */
	
	void ChangeAnimHandler(CharacterAnimationHandler newCharAnimHandler)
	{
        // The old handler is hidden and the new one shown before either is finalised, so both
        // flags are in place when finalising runs.
        if (_currentAnimHandler != null)
        {
		    _currentAnimHandler.Hide();
        }
		
		newCharAnimHandler.Show();

        if (_currentAnimHandler != null)
        {
		    _currentAnimHandler.FinaliseShowHide();
        }
		
		newCharAnimHandler.FinaliseShowHide();
		
		_currentAnimHandler = newCharAnimHandler;
	}
}
