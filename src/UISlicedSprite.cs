/*
 * Sprite whose type always reports Sliced, also running in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UISlicedSprite : UISprite {
	public override Type type { get { return Type.Sliced; } }
}
