/*
 * Scales a tk2dSprite relative to the scale it had when first used, caching the sprite and base
 * scale on the first call. A base of (2, 2, 1) with scale 0.5 gives (1, 1, 0.5).
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class SpriteRelativeScaler : MonoBehaviour
{
    private tk2dSprite mySprite;
    private Vector3 baseScale;

    public void SetRelativeScale(float scale)
    {
        EnsureInit();

        this.mySprite.scale = this.baseScale * scale;
    }

    public void SetColour(Color colour)
    {
        EnsureInit();

        this.mySprite.color = colour;
    }

    private void EnsureInit()
    {
        if (this.mySprite == null)
        {
            this.mySprite = GetComponent<tk2dSprite>();
            this.baseScale = this.mySprite.scale;
        }
    }
}
