/*
 * Base for animation handlers: Show and Hide only set a flag, and subclasses implement
 * FinaliseShowHide.
 */
using UnityEngine;

public abstract class CharacterAnimationHandler : MonoBehaviour
{
    bool _shown;
    
    public bool Shown { get { return _shown; } }
    public void Show() { _shown = true; }
    public void Hide() { _shown = false; }
    
    public abstract void FinaliseShowHide();
}
