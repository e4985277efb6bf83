/*
 * Mirrors this transform along X when the watched folk's horizontal input changes sign, setting
 * the scale to 1 or -1. Zero input keeps the last facing.
 */
using UnityEngine;

public class FolkFlipToMatchDirection : MonoBehaviour
{
	public Folk folkToMatch;

	private Transform myTransform;

	private int direction = 1;

    void Start()
    {
        myTransform = transform;
    }

	void Update ()
	{
		if (folkToMatch.Control_HorizontalAxis > 0 && direction < 0) {
			direction = 1;
			myTransform.localScale = new Vector3 (1, 1, 1);
		} else if (folkToMatch.Control_HorizontalAxis < 0 && direction > 0) {
			direction = -1;
			myTransform.localScale = new Vector3 (-1, 1, 1);
		}
	}

}
