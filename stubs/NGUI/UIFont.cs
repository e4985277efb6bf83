// Stand-in for NGUI's UIFont: a bitmap font asset that labels draw with. The files only hand fonts to labels, so it
// holds nothing: the stand-in draws no glyphs.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
