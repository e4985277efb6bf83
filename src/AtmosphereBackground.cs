/*
 * Scales the atmosphere sprite to a quarter of AtmosSize, and start-up resets the size to zero,
 * which hides the sprite.
 */
using UnityEngine;

public class AtmosphereBackground : StartUpShutDownBehaviour
{
    public tk2dSprite atmosSprite;

    public int AtmosSize { get; private set; }

    public void UpdateOccassional(WorldInstance wi, int cellIndex)
    {
        // The arguments are not read, and an AtmosSize of 4 gives a scale of 1.
        atmosSprite.scale = Vector3.one * AtmosSize * 0.25f;
    }

    public override void OnStartUp(RecycleableItem ri, int seed)
    {
        base.OnStartUp(ri, seed);
        AtmosSize = 0;
        atmosSprite.scale = Vector3.zero;
    }
}
