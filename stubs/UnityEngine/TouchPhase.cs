// Stand-in for UnityEngine.TouchPhase: the stage of a finger's touch.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
