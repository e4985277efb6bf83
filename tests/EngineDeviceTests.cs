/*
 * Drives the engine's input, audio and application calls one frame at a time through Host, and
 * checks the game components that react to them. These are quitting when a key is released, a
 * sound effect returning to its recycling centre when its clip ends, a looping source that also
 * jumps on a key, and a screenshot written on a key. Each test starts with Host.Reset, so key,
 * frame and quit state from an earlier test does not carry over. It then adds components to new
 * GameObjects and moves time on with Frame, Frames or RunSeconds before asserting.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The input, audio and application stand-ins as the game's scripts use them: keys set by the host, clips that end,
// quitting and screenshots.
public class EngineDeviceTests
{
    /// <summary>
    /// Counts the OnApplicationQuit messages its object receives, so the test can tell whether
    /// quitting reached the scene's components and how many times.
    /// </summary>
    class QuitCounter : MonoBehaviour
    {
        public int quits;

        void OnApplicationQuit()
        {
            quits++;
        }
    }

    [Fact]
    public void KeyDownLastsOneFrameAndQuitOnKeyQuitsOnRelease()
    {
        Host.Reset();
        GameObject go = new GameObject("Quitter");
        go.AddComponent<QuitOnKey>();
        QuitCounter counter = go.AddComponent<QuitCounter>();

        // A key pressed before a frame reads as pressed down in that frame only: in the next frame
        // GetKeyDown is false while GetKey stays true, and holding the key does not quit.
        Host.KeyDown(KeyCode.Escape);
        Host.Frame();
        Assert.True(Input.GetKeyDown(KeyCode.Escape));
        Host.Frame();
        Assert.False(Input.GetKeyDown(KeyCode.Escape));
        Assert.True(Input.GetKey(KeyCode.Escape));
        Assert.False(Host.QuitRequested);

        // QuitOnKey acts on the release: three frames after KeyUp a quit has been requested and
        // OnApplicationQuit has reached the counter once.
        Host.KeyUp(KeyCode.Escape);
        Host.Frames(3);
        Assert.True(Host.QuitRequested);
        Assert.Equal(1, counter.quits);
        // A further Application.Quit after the quit request must not send OnApplicationQuit again,
        // so the count stays at 1.
        Application.Quit();
        Assert.Equal(1, counter.quits);
    }

    [Fact]
    public void SoundEffectGoesBackToItsCentreWhenItsClipEnds()
    {
        Host.Reset();
        GameObject prefab = Host.NewPrefab("Chirp");
        prefab.AddComponent<AudioSource>().clip = Host.NewAudioClip("chirp", 0.5f);
        prefab.AddComponent<SoundEffect>();
        TestScene.Centre("RC_Chirp", prefab);

        GameObject chirp = RecyclingCentre.CreateNew("RC_Chirp").gameObject;
        // The clip lasts 0.5 s: at 0.4 s it still plays and the object is active, and at 0.6 s it
        // has ended and the object has been deactivated.
        Host.RunSeconds(0.4f);
        Assert.True(chirp.audio.isPlaying);
        Assert.True(chirp.activeSelf);
        Host.RunSeconds(0.2f);
        Assert.False(chirp.audio.isPlaying);
        Assert.False(chirp.activeSelf);
    }

    [Fact]
    public void LoopingSourceKeepsPlayingAndJumpsNearTheEndOnL()
    {
        Host.Reset();
        GameObject go = new GameObject("Looper");
        AudioSource source = go.AddComponent<AudioSource>();
        // playOnAwake is off, yet after one second the clip time reads 1 s, so SimpleAudioLooper
        // starts the source itself.
        source.playOnAwake = false;
        source.clip = Host.NewAudioClip("song", 10f);
        go.AddComponent<SimpleAudioLooper>();

        Host.RunSeconds(1f);
        Assert.Equal(1f, source.time, 1);
        Host.KeyDown(KeyCode.L);
        Host.Frame();
        // 200000 samples before the end of 441000: 5.46 s in.
        Assert.InRange(source.timeSamples, 241000, 242000);
        // From 5.46 s, five more seconds pass the clip's 10 s end: the source wraps round to 0.46
        // s and keeps playing instead of stopping.
        Host.RunSeconds(5f);
        Assert.True(source.isPlaying);
        Assert.Equal(0.46f, source.time, 1);
    }

    [Fact]
    public void ScreenTakerWritesAPngIntoTheDataFolder()
    {
        Host.Reset();
        // A 64x48 screen with superSize 2. F12, down for one frame, is expected to write exactly
        // one PNG file.
        Host.SetScreen(64, 48);
        new GameObject("Camera").AddComponent<ScreenTaker>().superSize = 2;

        Host.KeyDown(KeyCode.F12);
        Host.Frame();

        // The whole folder is listed, so Assert.Single needs persistentDataPath to hold no other
        // PNG when the test starts.
        string[] shots = Directory.GetFiles(Application.persistentDataPath, "*.png");
        Assert.Single(shots);
        byte[] png = File.ReadAllBytes(shots[0]);
        // Only the first 20 bytes are compared; png[..20] throws if the file is shorter than that.
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 128 }, png[..20]);
    }
}
