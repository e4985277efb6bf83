/*
 * Plays named clips on the assigned Animation; the one-argument overload stops every other clip.
 */
using UnityEngine;

public class AnimationHandler : MonoBehaviour
{
    public Animation theAnimation;

    public void PlayClip(string clipName)
    {
        theAnimation.Play(clipName, PlayMode.StopAll);
    }

    public void PlayClip(string clipName, PlayMode playMode)
    {
        theAnimation.Play(clipName, playMode);
    }
}
