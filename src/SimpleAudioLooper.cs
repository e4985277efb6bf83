/*
 * Loops the AudioSource on this object from the start, and pressing L or touching with exactly
 * three fingers jumps to 200000 samples before the clip's end.
 */
using UnityEngine;

public class SimpleAudioLooper : MonoBehaviour
{
    AudioSource s;

	void Start ()
    {
        s = GetComponent<AudioSource>();
        s.loop = true;
        s.Play();
	}
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.L) || Input.touchCount == 3)
        {
            s.Stop();
            s.timeSamples = s.clip.samples - 200000;
            s.Play();
        }
	}
}
