// Stand-in for UnityEngine.GUIStyle: how GUI text looks, kept as state.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }
    }
}
