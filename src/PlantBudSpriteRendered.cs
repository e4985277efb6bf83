/*
 * Abstract subclass of PlantBudBase that adds no members of its own.
 */
using UnityEngine;

public abstract class PlantBudSpriteRendered : PlantBudBase {
    
}
