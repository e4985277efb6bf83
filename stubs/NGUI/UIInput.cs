// Stand-in for NGUI's UIInput: a text-entry field. The files only derive from it (UIInputSaved) and call none of its
// members, so it adds nothing to MonoBehaviour.
using UnityEngine;

public class UIInput : MonoBehaviour
{
}
