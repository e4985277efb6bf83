using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterRepresentation : MonoBehaviour
{
	/*
	 * How to set up a character:
	 * 
	 * Create an empty GameObject
	 * Attach this script to it
	 * Add to it a child GameObject for each action
	 * Attach an ActionRepresentation.cs to each of these children
	 * Add to actionRepresentations a new ActionRepresentation for each of these
	 * Set initialAction to the name of one of our actions
	 * For each action:
	 * 	 Add to it a child GameObject for each facing direction of that action
	 * 	 Attach a FacingDirectionActionRepresentation.cs to each of these children
	 * 	 Add to facingDirectionRepresentations a new FacingDirectionActionRepresentation for each of these
	 * 	 Add to directionFacing a unit vector representing the direction in which this action will be applied
	 * 	 For each facing direction of that action:
	 * 	   Add to it a child GameObject for each frame of animation in that direction
	 * 	   Attach a CharacterAnimationHandler.cs to each of these children
	 * 	   Add to animations a new CharacterAnimationHandler for each of these
	 * 	   Add to directionMotion a unit vector representing the direction the actor will look like there going when this action is applied, in that direction
	 * 	   Attach a Animation component
	 *     Replace the GameObject with the frame's mesh
	 * 	   Set the Animation component's Animation property to that frame's relevant animation (we most likely have only one frame, but hey)
	 * 	   Attach a AnimationHandler.cs and set its Animation property to the character's Animation
	 * 	   Add to the AnimationHandler's Animation the character's frame animation with the Is Looping flag enabled
	 * 	   In its motionDirection field set it to the direction it indicates in the action
	 * 	   Finally set its Direction to whatever vector is indicated by facingDirection for that action
	 * 	   
		 * All actions must be consistent, i.e.:
		 *   If we have attack with Left and Right facing directions in the Horizontal orientation, our Right action will have two representations:
		 *     One representing a facing of Right in the Right orientation
		 *     One representing a facing of Left in the Right orientation
		 *   If we have "Dance" and no orientation, we will have one represenation for Front
	 */
	
	public ActionRepresentation initialAction;
	public List<ActionRepresentation> actionRepresentations = new List<ActionRepresentation>();
	
	ActionRepresentation _currentAction;
	String _currentActionName;
	Dictionary<string, ActionRepresentation> _actionRepresentationDictionary = new Dictionary<string, ActionRepresentation>();
	
	Vector3 _currentFacingDirection = new Vector3();
	Vector3 _currentMovementDirection = new Vector3();
	
	/// <summary>
	/// The direction in which the character is facing.
	/// </summary>
	public Vector3 CurrentFacingDirection { get { return _currentFacingDirection; } }
	
	/// <summary>
	/// The direction in which the character is moving.
	/// </summary>
	public Vector3 CurrentMovementDirection { get { return _currentMovementDirection; } }
	
	/// <summary>
	/// Validates the setup, then shows only initialAction. Any failure throws and stops the
	/// character from starting.
	/// </summary>
	void Start()
	{
		if (actionRepresentations.Count == 0)
		{
			throw new Exception(gameObject.name + ": You must provide action representations.");
		}
		
		if (initialAction == null)
		{
			throw new Exception(gameObject.name + ": Please provide an initial action representation.");
		}
		
		if (!actionRepresentations.Contains(initialAction))
		{
			throw new Exception(gameObject.name + ": The provided initial action is not in the action representations list. Please make sure it is added.");
		}
		
		for (int i = 0; i < actionRepresentations.Count; i++)
		{
			// Actions are keyed by their GameObject name, so ChangeAction looks names up here and
			// duplicate names throw.
			string actionName = actionRepresentations[i].name;
			
			if (_actionRepresentationDictionary.ContainsKey(actionName))
			{
				throw new Exception(gameObject.name + ": The action named '" + actionName + "' is not unique and cannot be used. Please make sure each action has a unique name.");
			}
			
			_actionRepresentationDictionary.Add(actionName, actionRepresentations[i]);
			
			if (actionRepresentations[i] != initialAction)
			{
				actionRepresentations[i].Hide();
			}
		}
		
		_currentAction = initialAction;
		_currentActionName = initialAction.name;
		_currentAction.Show();
		
		// Finalised only after every flag is set, so no action is shown and hidden in between.
		for (int i = 0; i < actionRepresentations.Count; i++)
		{
			actionRepresentations[i].FinaliseShowHide();
		}
	}
	
	/// <summary>
	/// Sets the direction which the actor should be facing and the action in which they are moving.
	/// </summary>
	public void SetDirection(Vector3 facingDirection, Vector3 movementDirection)
	{
		// A zero vector stays zero when normalised. Every dot product is then 0 and the first
		// entry is chosen.
		_currentFacingDirection = facingDirection.normalized;
		_currentMovementDirection = movementDirection.normalized;
		
		_currentAction.SetDirection(_currentFacingDirection, _currentMovementDirection);
	}
	
	public void ChangeAction(string newActionName)
	{
		// Fail if we don't know this action
		if (!_actionRepresentationDictionary.ContainsKey(newActionName))
		{
            throw new Exception(gameObject.name + ": Cannot change to the action '" + newActionName + "' because we have no such action.");
		}
		
		// Changing to the current action does nothing.
		if (_currentActionName == newActionName)
		{
			return;
		}
	
		ActionRepresentation oldAction = _currentAction;
		
		_currentAction = _actionRepresentationDictionary[newActionName];
		_currentActionName = newActionName;
		
		// All flags are set before finalising, matching the order used by the lower levels.
		oldAction.Hide();
		_currentAction.Show();
		oldAction.FinaliseShowHide();
		_currentAction.FinaliseShowHide();
	}
}
