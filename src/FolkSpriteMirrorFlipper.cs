/*
 * Toggles FlipX on every listed sprite when the sibling Folk's horizontal input changes sign.
 * wasPos tracks the current facing, and zero input leaves it unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(Folk))]
public class FolkSpriteMirrorFlipper : MonoBehaviour
{
	private Folk myFolk;
	public tk2dSprite[] sprites;

	private bool wasPos = true;

    void Start()
    {
        myFolk = GetComponent<Folk>();
    }

	void Update ()
	{
		if ((wasPos && myFolk.Control_HorizontalAxis < 0) || (!wasPos && myFolk.Control_HorizontalAxis > 0)) {
			DoFlip ();
		}
	}

	private void DoFlip ()
	{
		wasPos = !wasPos;
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].FlipX = !wasPos;
		}
	}
}
