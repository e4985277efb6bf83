// Stand-in for UnityEngine.YieldInstruction: the base of what a coroutine may yield to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
        // True while a coroutine yielding this must keep waiting (checked each frame after Update).
        internal virtual bool KeepWaiting
        {
            get { return false; }
        }
    }
}
