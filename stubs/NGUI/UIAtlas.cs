// Stand-in for NGUI's UIAtlas: a texture of packed sprites that sprites draw from. The files only tell atlases by
// their name, so it holds nothing: the stand-in draws no pixels.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
