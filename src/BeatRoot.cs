using UnityEngine;

/// <summary>
/// The root of a beat: a Performance that an Entity owns when it sits on one of the Entity's direct
/// children. The Entity heaps its beats once a Lump runs; the owner is cast as the actor "me".
/// </summary>
public class BeatRoot : Performance
{
    public Entity owningEntity;

    // The Entity calls this for each beat it finds on its children.
    public void CorrectOwningEntity(Entity entity)
    {
        owningEntity = entity;
    }
}
