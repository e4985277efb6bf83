/*
 * Runs a note-playing minigame around a pond. A trigger collider detects the object named "Shu
 * Folk", and while it is inside, presses play one of four notes chosen by the horizontal quarter
 * of the screen. Play is split into loops whose length is the length of performer 0's clip. Loops
 * that contained a note are counted, and once enough are counted, one more note evolves the flower
 * and cues the next orchestra performer. Nothing runs until StartGame sets the game active, and
 * the flower reporting its seeds taken ends the game through EndGame.
 */
using UnityEngine;

//=========================================================
// SoundPondSeedGame
//  - Controller of the Seed Game
//---------------------------------------------------------
// NOTES: this current Seed Game implementation is inefficient,
//        it should have a number of distinct SeedGame script 
//        instances, each assigned aspecific group of behaviours 
//        lke an enemy spawner
//=========================================================

[RequireComponent(typeof(Collider))]
public class SoundPondSeedGame : MonoBehaviour
{
    public SoundPondOrchestra orchestra;    // for managing any backing the player may have cued the flower to depend on
    public SoundPondSinger singer;          // contains all the notes the flower remembers
    public SoundPondFlower theFlower;

    private int numOfLoopsPlayedIn;
    private float loopLength;
    private float loopTimer;
    private bool didPlayThisLoop;
    private bool loopRequirmentMet;

    public SoundPondAura aura;

    private bool isSingerPresent;
    private bool isGameActive;

    //---------------

    public int loopsToEvolveFlower = 4;
    /// <summary>
    /// Starts at 1 because performer 0 is the backing loop started in StartGame. Each evolution
    /// cues the next index, and Reset puts it back to 1.
    /// </summary>
    private int nextPerformerIndex = 1;

    //---------------------------------------------------------

    private void Start()
    {
        // The first performer's clip length, in seconds, is the loop length used by the loop check
        // in Update, so numOfPerformers needs at least one entry when Start runs.
        loopLength = orchestra.numOfPerformers[0].clip.length;
    }

    //---------------------------------------------------------

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Shu Folk")
        {
            // Entering while the game is inactive does nothing. Leaving always hides the aura and
            // re-enables the voice in OnTriggerExit.
            if (isGameActive)
            {
                isSingerPresent = true;

                aura.ShowAura();

                // Restarting the timer here makes the current loop begin when the singer arrives
                // rather than partway through.
                loopTimer = Time.time;

                PlayMakerFSM.BroadcastEvent("Disable Shu Voice");
            }
        }
    }

    //---------------------------------------------------------

    private void OnTriggerExit(Collider other)
    {
        if(other.name == "Shu Folk")
        {
            isSingerPresent = false;

            aura.HideAura();

            PlayMakerFSM.BroadcastEvent("Enable Shu Voice");
        }
    }

    //---------------------------------------------------------

    private void Update()
    {
        if (isGameActive)
        {
            //---------------------------------------------------------------
            // Note Sequencing

            if (isSingerPresent && orchestra.numOfPerformers[0].isPlaying)
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    // Screen.width / 4 uses integer division. On a 1024-wide screen the bands are
                    // x below 256, 512 and 768, and the rest, mapped to notes 0 to 3.
                    if (Input.mousePosition.x < Screen.width / 4)
                    {
                        // -> C
                        singer.audio.clip = singer.notes[0];
                        singer.audio.Play();
                        didPlayThisLoop = true;
                    }
                    else if (Input.mousePosition.x < Screen.width / 2)
                    {
                        // -> D
                        singer.audio.clip = singer.notes[1];
                        singer.audio.Play();
                        didPlayThisLoop = true;
                    }
                    else if (Input.mousePosition.x < Screen.width * 3 / 4)
                    {
                        // -> E
                        singer.audio.clip = singer.notes[2];
                        singer.audio.Play();
                        didPlayThisLoop = true;
                    }
                    else
                    {
                        // -> G
                        singer.audio.clip = singer.notes[3];
                        singer.audio.Play();
                        didPlayThisLoop = true;
                    }
                }
            }

            //---------------------------------------------------------------
            // Loop Requirement

            if (Time.time - loopTimer > loopLength)
            {
                // Loop boundaries are checked every frame while the game is active, even after the
                // singer has left. A loop counts only if a note was played in it, and the flag is
                // cleared so the next loop must earn its own note.
                loopTimer = Time.time;

                if (didPlayThisLoop)
                {
                    numOfLoopsPlayedIn++;
                    didPlayThisLoop = false;
                }

                // Equality is tested, so the requirement is set on the boundary where the count
                // reaches exactly loopsToEvolveFlower.
                if (numOfLoopsPlayedIn == loopsToEvolveFlower)
                {
                    loopRequirmentMet = true;
                }
            }

            // if all loop requirements are met, check if seed will evolve
            if (loopRequirmentMet && didPlayThisLoop)
            {
                // Meeting the requirement is not enough, since a note must also be played after
                // the boundary that met it. With 4 loops needed, the evolution happens on the
                // first note of the fifth loop or later.
                Evolve();

                // The counters are cleared even when Evolve returned early because every performer
                // was already cued.
                loopRequirmentMet = false;
                numOfLoopsPlayedIn = 0;
            }

            //---------------------------------------------------------------
            // Loop Completion

            if (theFlower.seedsTaken)
            {
                theFlower.ResetFlower();

                // Ending here also stops the orchestra, hides the aura and broadcasts the finished
                // event through EndGame before the night music is targeted.
                EndGame();

                MusicController.targetSong = MusicController.TargetSong.NightMusic;
            }

            //---------------------------------------------------------------
        }
    }

    //---------------------------------------------------------

    private void Evolve()
    {
        // Once every performer past index 0 has been cued, further evolutions change neither the
        // flower nor the orchestra.
        if(nextPerformerIndex >= orchestra.numOfPerformers.Length)
        {
            // do nothing
            return;
        }

        // evolve flower
        theFlower.Evolve(new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f));

        // evolve accompanying orchestra? -> call/cue a performer
        orchestra.CueAPlayer(nextPerformerIndex, 1.0f);

        nextPerformerIndex++;
    }

    //---------------------------------------------------------

    public void StartGame()
    {
        Reset();

        // Reset has already stopped the orchestra with 0.0 before performer 0 is cued again. The
        // 5.0 here plays the role that fadeInTime has in the other overload.
        orchestra.CueTheOrchestra(0, 5.0f);

        theFlower.ShowFlower();

        isGameActive = true;
    }

    /// <summary>
    /// Same steps as the parameterless StartGame, but passes fadeInTime to CueTheOrchestra.
    /// </summary>
    public void StartGame(float fadeInTime)
    {
        Reset();

        orchestra.CueTheOrchestra(0, fadeInTime);
        
        theFlower.ShowFlower();

        isGameActive = true;
    }

    //---------------------------------------------------------

    public void EndGame()
    {
        orchestra.StopTheOrchestra(5.0f);

        theFlower.ResetFlower();

        aura.HideAura();

        isGameActive = false;

        PlayMakerFSM.BroadcastEvent("Sound Pond Finished");

        // The voice is re-enabled here as well as in OnTriggerExit, so it comes back even when the
        // game ends with the singer still inside the trigger.
        PlayMakerFSM.BroadcastEvent("Enable Shu Voice");
    }

    public void EndGame(float fadeOutTime)
    {
        orchestra.StopTheOrchestra(fadeOutTime);

        theFlower.ResetFlower();

        aura.HideAura();

        isGameActive = false;

        PlayMakerFSM.BroadcastEvent("Sound Pond Finished");

        PlayMakerFSM.BroadcastEvent("Enable Shu Voice");
    }

    //---------------------------------------------------------

    private void Reset()
    {
        // Clears the loop count, requirement and performer index, while didPlayThisLoop and
        // loopTimer keep their values.
        orchestra.StopTheOrchestra(0.0f);

        numOfLoopsPlayedIn = 0;
        nextPerformerIndex = 1;
        loopRequirmentMet = false;
    }

    //---------------------------------------------------------
}
