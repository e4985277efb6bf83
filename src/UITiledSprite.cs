/*
 * Inherits the sliced sprite but reports Tiled as its type, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite {
	public override Type type { get { return Type.Tiled; } }
}
