/*
 * Plays one of several notes, each preloaded onto its own AudioSource on the same object so that
 * notes can overlap without swapping clips.
 */
using UnityEngine;

//=========================================================
// SoundPondSinger
//  - A jukebox for playing notes
//=========================================================

[RequireComponent(typeof(AudioSource))]
public class SoundPondSinger : MonoBehaviour
{
    public AudioClip[] notes;

    private AudioSource[] audioSources;

    private void Start()
    {
        audioSources = GetComponents<AudioSource>();

        for (int i = 0; i < audioSources.Length; i++)
        {
            // Pairs source i with notes[i], so notes needs at least as many clips as there are
            // AudioSource components.
            audioSources[i].clip = notes[i];
        }
    }

    public void Sing(int index)
    {
        // Out-of-range indexes are clamped, so with four notes -3 plays note 0 and 7 plays note 3.
        // Indexes above 3 that survive the clamp match no case.
        if(index < 0)
        {
            index = 0;
        }
        else if(index >= notes.Length)
        {
            index = notes.Length - 1;
        }

        switch (index)
        {
            case 0:
                audioSources[0].Play(); break;

            case 1:
                audioSources[1].Play(); break;

            case 2:
                audioSources[2].Play(); break;

            case 3:
                audioSources[3].Play(); break;
        }
    }
}
