// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a named run of sprite frames at a frame rate, looping or once.
using System;

[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }

    public string name;
    public float fps = 30f;
    public string[] frames = new string[0];
    public WrapMode wrapMode = WrapMode.Loop;
}
