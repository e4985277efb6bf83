/*
 * Runs the music, sound-effect and sound-pond behaviours through simulated time, mostly by
 * building PlayMaker FSMs in code whose states hold the actions under test. Source and Child make
 * AudioSources that stay silent on awake and carry clips of a set length. Run places actions in a
 * "Playing" state that moves to "Done" on FINISHED, so ActiveStateName shows whether the actions
 * have completed. Pond builds the whole jam-session setup and is used by both the music test and
 * the jam test. Static state in MusicController, TimeController, Folk.MasterDriver and GameState
 * carries over between tests, so each test resets it or sets what it needs first.
 */
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// Music, sound effects and the sound-pond games, run through their scripts and FSMs.
public class SoundTests
{
    /// <summary>
    /// With playOnAwake off, nothing sounds until a script or an action starts the source; the
    /// seconds argument sets the clip length.
    /// </summary>
    static AudioSource Source(GameObject go, string clip, float seconds)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = Host.NewAudioClip(clip, seconds);
        return source;
    }

    /// <summary>
    /// The object and its clip both take the given name, so each song in the music FSM belongs to
    /// an object of its own.
    /// </summary>
    static AudioSource Child(GameObject parent, string name, float seconds)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return Source(go, name, seconds);
    }

    // Runs the actions in a state that goes to "Done" when they finish.
    static PlayMakerFSM Run(params FsmStateAction[] actions)
    {
        PlayMakerFSM fsm = new GameObject("FSM").AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Playing", actions);
        fsm.Fsm.AddState("Done");
        // Without this transition the FSM would stay in "Playing"; reaching "Done" means PlayMaker
        // fired FINISHED, which it does once every action in the state has finished.
        fsm.Fsm.AddTransition("Playing", "FINISHED", "Done");
        return fsm;
    }

    // The jam-session pond with its three-track orchestra (2 s loops), four-note singer and aura, and Shu (the driver)
    // standing at shuAt.
    static SoundPondJamSession Pond(Vector3 shuAt)
    {
        // The driver list is static, and clearing it stops a Shu left over from an earlier test
        // from counting as the driver.
        Folk.MasterDriver.Clear();
        GameObject shu = new GameObject("Shu Folk");
        // The Player tag and the collider let the pond's trigger detect Shu entering and leaving.
        shu.tag = "Player";
        shu.transform.position = shuAt;
        shu.AddComponent<SphereCollider>();
        shu.AddComponent<FloatingFolk>().IsDriver = true;

        GameObject pond = new GameObject("Sound Pond");
        pond.SetActive(false);
        pond.AddComponent<SphereCollider>().isTrigger = true;
        SoundPondJamSession jam = pond.AddComponent<SoundPondJamSession>();
        // Together with the 2 s orchestra tracks, this loop count decides when the jam test
        // expects the next instrument to join.
        jam.loopsUntilNextInstrument = 2;
        GameObject band = new GameObject("Orchestra");
        jam.orchestra = band.AddComponent<SoundPondOrchestra>();
        jam.orchestra.numOfPerformers = new[] { Source(band, "Drums", 2f), Source(band, "Bass", 2f), Source(band, "Flute", 2f) };
        GameObject voice = new GameObject("Singer");
        // Four blank sources on the singer, one per note; the jam test treats the first as the
        // lowest voice.
        for (int i = 0; i < 4; i++) Source(voice, "", 1f);
        jam.singer = voice.AddComponent<SoundPondSinger>();
        jam.singer.notes = new[] { Host.NewAudioClip("C", 1f), Host.NewAudioClip("D", 1f), Host.NewAudioClip("E", 1f), Host.NewAudioClip("G", 1f) };
        GameObject aura = new GameObject("Aura");
        jam.aura = aura.AddComponent<SoundPondAura>();
        jam.aura.aura = aura.AddComponent<tk2dSprite>();
        PlayMakerFSM fsm = pond.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Idle");
        // Entering "Jam" sends StartGame to the pond object, so the game starts only when "Start
        // Sound Pond" reaches this FSM.
        fsm.Fsm.AddState("Jam", new SendMessage { methodName = "StartGame" });
        fsm.Fsm.AddTransition("Idle", "Start Sound Pond", "Jam");
        pond.SetActive(true);
        return jam;
    }

    [Fact]
    public void MusicFollowsTheHourIntroThenSong()
    {
        Host.Reset();
        MusicController.targetSong = MusicController.TargetSong.None;
        TimeController.SetTimeRate(288f);
        TimeController.GetTime();
        TimeController.SetCurrentTime(new DateTime(2015, 3, 1, 10, 0, 0));
        GameObject music = new GameObject("Music");
        music.SetActive(false);
        AudioSource intro = Child(music, "Planet Intro", 4f);
        AudioSource day = Child(music, "Planet Music", 30f);
        AudioSource night = Child(music, "Night Music", 30f);
        PlayMakerFSM fsm = music.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Silence");
        // Fade Out stops both songs over one second, then moves on FINISHED to Choose, which sends
        // TransitionMusic to the music object's scripts; the event sent back picks the Planet
        // state or the Night state.
        fsm.Fsm.AddState("Fade Out", new StopSong { song = day, fadeTime = 1f }, new StopSong { song = night, fadeTime = 1f });
        fsm.Fsm.AddState("Choose", new SendMessage { methodName = "TransitionMusic" });
        fsm.Fsm.AddState("Planet", new PlaySong { songIntro = intro, song = day });
        fsm.Fsm.AddState("Night", new PlaySong { song = night });
        // Silence, Planet and Night all lead to Fade Out on Transition Music, so every change of
        // song goes through the fade.
        foreach (string state in new[] { "Silence", "Planet", "Night" }) fsm.Fsm.AddTransition(state, "Transition Music", "Fade Out");
        fsm.Fsm.AddTransition("Fade Out", "FINISHED", "Choose");
        fsm.Fsm.AddTransition("Choose", "Start Planet Music", "Planet");
        fsm.Fsm.AddTransition("Choose", "Start Planet Night Music", "Night");
        music.AddComponent<MusicController>().masterVolume = 0.8f;
        // Shu stands 100 units above the pond and outside it, so the selector's choice in this
        // test depends on the hour.
        music.AddComponent<MusicTODSelector>().sp = Pond(new Vector3(0f, 100f, 0f));
        music.SetActive(true);

        // Morning of an odd day: the planet song, after the fade out of whatever played.
        Host.RunSeconds(1f);
        Assert.Equal(MusicController.TargetSong.DayMusic, MusicController.targetSong);
        Assert.Equal("Planet", fsm.ActiveStateName);
        Assert.True(intro.isPlaying);
        // The intro lasts 4 s. At 3.5 s the day song already counts as playing but still reads
        // time 0, and it only moves on, to between 0.01 and 0.5 s, once the intro has ended by 5
        // s.
        Host.RunSeconds(2.5f);
        Assert.True(day.isPlaying);
        Assert.Equal(0f, day.time);
        Host.RunSeconds(1.5f);
        Assert.False(intro.isPlaying);
        Assert.InRange(day.time, 0.01f, 0.5f);

        // Evening, away from the pond: the night song.
        TimeController.SetCurrentTime(new DateTime(2015, 3, 1, 17, 0, 0));
        Host.RunSeconds(1.5f);
        Assert.Equal(MusicController.TargetSong.NightMusic, MusicController.targetSong);
        Assert.Equal("Night", fsm.ActiveStateName);
        Assert.False(day.isPlaying);
        Assert.True(night.isPlaying);
        // After the fade the stopped day song's volume is back at the master volume of 0.8.
        Assert.Equal(0.8f, day.volume);
    }

    [Fact]
    public void SoilSoundsComeFromTheirPoolsNeverTwiceInARow()
    {
        Host.Reset();
        // Four prefabs per kind, each in its own centre named "RC_" plus the prefab name, for
        // example "RC_SoilSound3".
        foreach (string kind in new[] { "SoilSound", "SoilSoundNormal" })
        {
            for (int i = 1; i <= 4; i++)
            {
                GameObject prefab = Host.NewPrefab(kind + i);
                Source(prefab, kind + i, 0.5f);
                prefab.AddComponent<SoundEffect>();
                TestScene.Centre("RC_" + kind + i, prefab);
            }
        }

        string last = "";
        for (int i = 0; i < 16; i++)
        {
            Vector3 at = new Vector3(i, 0f, 0f);
            // The first eight calls play nourish sounds from SoilSound1-4 and the next eight play
            // normal sounds from SoilSoundNormal1-4; last starts empty, so the first pick may be
            // any of the four.
            if (i < 8) EnvironmentSoilSounds.PlayNourishSound(at);
            else EnvironmentSoilSounds.PlayNormalSound(at);
            // Each call gets its own x, so the position picks out the sound just played.
            SoundEffect sound = Array.Find(UnityEngine.Object.FindObjectsOfType<SoundEffect>(), s => s.transform.position == at);
            Assert.Matches(i < 8 ? "^SoilSound[1-4]\\(Clone\\)$" : "^SoilSoundNormal[1-4]\\(Clone\\)$", sound.name);
            Assert.NotEqual(last, sound.name);
            Assert.True(sound.audio.isPlaying);
            last = sound.name;
            Host.Frame();
        }
    }

    [Fact]
    public void JamSessionTakesTheTouchModeAndCountsSungNotes()
    {
        Host.Reset();
        SoundPondJamSession jam = Pond(new Vector3(0f, 100f, 0f));
        AudioSource[] band = jam.orchestra.numOfPerformers;
        // The first of the singer's four sources is the one that "Sing Lowest" plays, with clip C.
        AudioSource lowest = jam.singer.GetComponents<AudioSource>()[0];
        GameObject lights = new GameObject("Note Light");
        lights.AddComponent<SoundPondNotesLightUpScreen>();
        PlayMakerFSM noteFsm = lights.AddComponent<PlayMakerFSM>();
        noteFsm.Fsm.AddState("Dark");
        noteFsm.Fsm.AddState("Lit", new SendMessage { methodName = "LightUp" });
        noteFsm.Fsm.AddTransition("Dark", "Sound Pond Note 1 PC", "Lit");
        noteFsm.Fsm.AddTransition("Lit", "FINISHED", "Dark");
        new GameObject("UI Camera").AddComponent<UICamera>();
        GameObject button = new GameObject("Debug Pond");
        button.AddComponent<DebugSongPondOn>();
        Host.Frame();

        // Clicking the debug button starts the pond; a second later the drums play, the bass is
        // silent and the touch mode is still TouchCharge because Shu has not yet entered.
        NGUIHost.Click(button);
        Host.RunSeconds(1f);
        Assert.True(band[0].isPlaying);
        Assert.Equal(0f, band[1].volume);
        Assert.Equal(GameState.UITouchMode.TouchCharge, GameState.uiTouchMode);
        // Entering the trigger switches the touch mode to SoundPond and shows the aura; leaving it
        // at the end switches the mode back.
        Host.Trigger("Enter", GameObject.Find("Shu Folk"), jam.gameObject);
        Assert.Equal(GameState.UITouchMode.SoundPond, GameState.uiTouchMode);
        Assert.True(jam.aura.aura.renderer.enabled);

        // A note in each of two loops, then the third note brings in the bass.
        for (int loop = 0; loop < 3; loop++)
        {
            Assert.Equal(0f, band[1].volume);
            Host.ButtonDown("Sing Lowest");
            Host.Frame();
            Host.ButtonUp("Sing Lowest");
            Assert.True(lowest.isPlaying);
            Assert.Equal("C", lowest.clip.name);
            // Each note's LightUp message leaves the note light's UISprite at alpha 1.
            Assert.Equal(1f, lights.GetComponent<UISprite>().alpha, 1);
            // 2.1 s is just past one 2 s loop, so each note lands in a new loop.
            Host.RunSeconds(2.1f);
        }
        // After three loops with notes the bass is at full volume and the flute is still silent.
        Assert.Equal(1f, band[1].volume);
        Assert.Equal(0f, band[2].volume);

        Host.Trigger("Exit", GameObject.Find("Shu Folk"), jam.gameObject);
        Assert.Equal(GameState.UITouchMode.TouchCharge, GameState.uiTouchMode);
    }

    // A pond light over a looping source at volume 0.8 playing a tone of the given loudness.
    static SoundPondGrowingLight Light(string name, float loudness)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        AudioSource source = Source(go, name, 2f);
        source.loop = true;
        source.volume = 0.8f;
        // Fills every sample of every channel with loudness × sin(i × 0.05), so the mean absolute
        // level scales linearly with loudness.
        float[] tone = new float[source.clip.samples * source.clip.channels];
        for (int i = 0; i < tone.Length; i++) tone[i] = loudness * Mathf.Sin(i * 0.05f);
        source.clip.SetData(tone, 0);
        SoundPondGrowingLight light = go.AddComponent<SoundPondGrowingLight>();
        light.sprite = new GameObject(name + " Glow").AddComponent<tk2dSprite>();
        // Scale 20 multiplies the measured level into the sprite's size.
        light.scale = 20f;
        go.SetActive(true);
        source.Play();
        return light;
    }

    [Fact]
    public void PondLightGrowsWithTheLoudnessOfItsSource()
    {
        Host.Reset();
        SoundPondGrowingLight loud = Light("Loud", 0.5f), soft = Light("Soft", 0.25f), silent = Light("Silent", 0f);

        Host.RunSeconds(3f);

        // The mean of |0.5 sin| (about 0.32), at the output's volume and again at the light's, times its scale 20.
        float size = loud.sprite.transform.localScale.x;
        // 0.32 × 0.8 × 0.8 × 20 ≈ 4.1, hence the 3.5..4.5 window; half the loudness must give half
        // the size, and silence must give almost none.
        Assert.InRange(size, 3.5f, 4.5f);
        Assert.Equal(size / 2f, soft.sprite.transform.localScale.x, 1);
        Assert.True(silent.sprite.transform.localScale.x < 0.01f);
        Assert.Equal(0.7f, loud.sprite.color.a, 3);
    }

    [Fact]
    public void FadesRiseOrFallToTheirTargetThenFinish()
    {
        Host.Reset();
        GameObject go = new GameObject("Songs");
        AudioSource rising = Source(go, "rising", 10f), falling = Source(go, "falling", 10f), quiet = Source(go, "quiet", 10f);
        quiet.volume = 0.25f;
        // The fades are linear in both directions: 0 → 0.8 reads 0.4 at half time and 1 → 0.2
        // reads 0.6, while FadeAudioVolume starts from the source's own 0.25 and reads 0.5 halfway
        // to 0.75.
        PlayMakerFSM up = Run(new PlaySongFadeIn { song = rising, startVolume = 0f, targetVolume = 0.8f, fadeTime = 1f });
        PlayMakerFSM down = Run(new PlaySongFadeIn { song = falling, startVolume = 1f, targetVolume = 0.2f, fadeTime = 1f });
        PlayMakerFSM louder = Run(new FadeAudioVolume { sound = quiet, targetVolume = 0.75f, transitionTime = 1f });

        Host.RunSeconds(0.5f);
        Assert.Equal(0.4f, rising.volume, 1);
        Assert.Equal(0.6f, falling.volume, 1);
        Assert.Equal(0.5f, quiet.volume, 1);
        Assert.True(rising.isPlaying && falling.isPlaying);
        Assert.Equal("Playing", up.ActiveStateName);

        // By 1.1 s every fade sits exactly on its target and every FSM has reached Done.
        Host.RunSeconds(0.6f);
        Assert.Equal(0.8f, rising.volume);
        Assert.Equal(0.2f, falling.volume);
        Assert.Equal(0.75f, quiet.volume);
        Assert.All(new[] { up, down, louder }, f => Assert.Equal("Done", f.ActiveStateName));
    }

    [Fact]
    public void AdvancedLoopTurnsBackOnlyAtItsEndSample()
    {
        Host.Reset();
        GameObject looped = new GameObject("Looped"), once = new GameObject("Once");
        AudioSource song = Source(looped, "song", 5f), jingle = Source(once, "jingle", 1f);
        // The assertions count 44100 samples as one second, so this loop runs from 1 s to 3 s
        // inside the 5 s song.
        Run(new PlaySongAdvancedLoop { go = looped, doLoop = true, loopStartSample = 44100, loopEndSample = 3 * 44100 });
        PlayMakerFSM single = Run(new PlaySongAdvancedLoop { go = once, doLoop = false });

        float furthest = 0f;
        // Over 190 frames, furthest keeps the highest time reached, which must be the turn point
        // just before 3 s.
        for (int i = 0; i < 190; i++)
        {
            Host.Frame();
            furthest = Mathf.Max(furthest, song.time);
        }
        // The turn comes within 1000 samples of the end, and lands on the start sample.
        Assert.InRange(furthest, 3f - 1000f / 44100f - 0.02f, 3f);
        Assert.InRange(song.time, 1f, 1.25f);
        Assert.True(song.isPlaying);
        // With doLoop false the action has finished, and the 1 s jingle is no longer playing after
        // the 190 frames.
        Assert.Equal("Done", single.ActiveStateName);
        Assert.False(jingle.isPlaying);
    }

    [Fact]
    public void AdvancedLoopWithNoEndSamplePlaysTheClipThroughThenTurnsBack()
    {
        Host.Reset();
        GameObject looped = new GameObject("Looped");
        AudioSource song = Source(looped, "song", 2f);
        // Without loop samples the 2 s song plays through and starts again from the beginning,
        // reading about 0.5 s at 2.5 s.
        Run(new PlaySongAdvancedLoop { go = looped, doLoop = true });

        Host.RunSeconds(1f);
        Assert.InRange(song.time, 0.9f, 1.1f);
        Host.RunSeconds(1.5f);
        Assert.InRange(song.time, 0.4f, 0.6f);
        Assert.True(song.isPlaying);
    }

    [Fact]
    public void SecondLayerRestartsWithTheBaseLayer()
    {
        Host.Reset();
        GameObject go = new GameObject("Layers");
        AudioSource bass = Source(go, "base", 3f), second = Source(go, "second", 3f);
        // The second layer starts with the base layer and keeps the same time; when the 3 s base
        // wraps after 3.05 s, the second layer restarts with it.
        Run(new PlaySongMultiLayer { baseLayer = bass, secondLayer = second });

        Host.RunSeconds(1f);
        Assert.True(second.isPlaying);
        Assert.Equal(bass.time, second.time, 2);
        Host.RunSeconds(2.05f);
        Assert.True(bass.time < 0.1f);
        Assert.True(second.isPlaying);
        Assert.Equal(bass.time, second.time, 2);
    }

    [Fact]
    public void RandomPitchStaysInsideItsClampedRange()
    {
        Host.Reset();
        AudioSource chime = Source(new GameObject("Chime"), "chime", 1f);
        // A maxPitch of 5 is cut down to 3 on the first frame, and the pitch played falls between
        // 0.5 and 3.
        PlaySoundRandPitch play = new PlaySoundRandPitch { sound = chime };
        play.minPitch.Value = 0.5f;
        play.maxPitch.Value = 5f;
        PlayMakerFSM fsm = Run(play);

        Host.Frame();
        Assert.Equal(3f, play.maxPitch.Value);
        Assert.InRange(chime.pitch, 0.5f, 3f);
        Assert.True(chime.isPlaying);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void PitchLeavesItsStillValueAsTheFolkSpeedsUp()
    {
        Host.Reset();
        GameObject go = new GameObject("Floater");
        go.SetActive(false);
        FloatingFolk folk = go.AddComponent<FloatingFolk>();
        SoundPlayBasedOnFloatingFolkSpeed hum = go.AddComponent<SoundPlayBasedOnFloatingFolkSpeed>();
        hum.song = Source(go, "hum", 2f);
        // Pitch moves from 1.2 at rest toward 0.8; full horizontal input gives 1.0, halfway
        // between the two, and charging reaches 0.8.
        hum.pitchAtZeroVelocity = 1.2f;
        hum.pitchAtMaxVelocity = 0.8f;
        hum.maxVelocity = 20f;
        go.SetActive(true);

        Host.Frame();
        Assert.Equal(1.2f, hum.song.pitch, 3);
        folk.Control_HorizontalAxis = 1f;
        Host.Frame();
        Assert.Equal(1f, hum.song.pitch, 3);
        folk.Control_Charge = true;
        Host.Frame();
        Assert.Equal(0.8f, hum.song.pitch, 3);
    }

    [Fact]
    public void VoiceSkipsAnEmptyClipListAndNeverRepeatsAClip()
    {
        Host.Reset();
        GameObject shu = new GameObject("Shu Folk");
        AudioSource mouth = shu.AddComponent<AudioSource>();
        VoiceController voice = shu.AddComponent<VoiceController>();
        // An empty hit list must leave the mouth silent with no clip assigned and raise no error.
        voice.hitSounds = new AudioClip[0];
        voice.jumpSounds = new[] { Host.NewAudioClip("hup", 0.3f), Host.NewAudioClip("hop", 0.3f) };
        Host.Frame();

        voice.StartCoroutine(voice.PlayHitVoice());
        Host.Frame();
        Assert.False(mouth.isPlaying);
        Assert.Null(mouth.clip);

        string last = null;
        for (int i = 0; i < 4; i++)
        {
            voice.StartCoroutine(voice.PlayJumpVoice());
            Host.Frame();
            Assert.True(mouth.isPlaying);
            Assert.NotEqual(last, mouth.clip.name);
            last = mouth.clip.name;
            // 0.4 s lets each 0.3 s jump clip finish before the next call; with only two clips,
            // never repeating means they alternate.
            Host.RunSeconds(0.4f);
        }
        Assert.Empty(Host.Errors);
    }
}
