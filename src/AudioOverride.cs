/*
 * Declares an empty MonoBehaviour that holds no fields and runs no code of its own.
 */
using UnityEngine;

public class AudioOverride : MonoBehaviour {
	
}
