using UnityEngine;

/// <summary>
/// One frame of a facing direction: while shown its renderers are on and its clip plays through the
/// AnimationHandler; hidden, its renderers are off.
/// </summary>
public class FrameAnimationHandler : CharacterAnimationHandler
{
    public AnimationHandler animationHandler;
    public string clipName;

    /// <summary>
    /// A frame stays hidden until its facing direction shows it.
    /// </summary>
    void Start()
    {
        FinaliseShowHide();
    }

    public override void FinaliseShowHide()
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = Shown;
        }

        if (Shown)
        {
            animationHandler.PlayClip(clipName);
        }
    }
}
