// Stand-in for UnityEngine.AsyncOperation: a request the stand-in finishes at once, so a coroutine yielding it
// goes on in the same frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            get { return true; }
        }
    }
}
