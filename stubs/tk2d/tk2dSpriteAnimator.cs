// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays its clips on the frame clock, showing each frame on the
// object's tk2dSprite; a clip played once stops after its length. The host gives it its clips, as the editor did.
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
    public int defaultClipId;

    tk2dSpriteAnimationClip currentClip;
    float clipTime;
    bool playing;

    public bool Playing
    {
        get { return playing; }
    }

    public bool IsPlaying(string name)
    {
        return playing && currentClip.name == name;
    }

    // Plays the default clip.
    public void Play()
    {
        Play(clips[defaultClipId]);
    }

    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = System.Array.Find(clips, c => c.name == name);
        if (clip == null)
        {
            Debug.LogWarning("Unable to find clip named '" + name + "' in library");
            return;
        }
        Play(clip);
    }

    void Play(tk2dSpriteAnimationClip clip)
    {
        currentClip = clip;
        clipTime = 0f;
        playing = true;
        ShowFrame(0);
    }

    public void Stop()
    {
        playing = false;
    }

    void Update()
    {
        if (!playing) return;
        clipTime += Time.deltaTime;
        int frame = (int)Mathf.Floor(clipTime * currentClip.fps);
        if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
        {
            ShowFrame(frame % Mathf.Max(1, currentClip.frames.Length));
        }
        else if (frame >= currentClip.frames.Length)
        {
            ShowFrame(currentClip.frames.Length - 1);
            Stop();
        }
        else
        {
            ShowFrame(frame);
        }
    }

    void ShowFrame(int frame)
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        if (sprite != null && frame >= 0 && frame < currentClip.frames.Length) sprite.SetSprite(currentClip.frames[frame]);
    }
}
