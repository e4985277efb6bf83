// Stand-in for UnityEngine.Animation (Unity 4 API): which of its clips, known by name, is playing (state only;
// a clip plays until another is played). A scene gives it clips through Host.AddAnimationClip.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        [SerializeField]
        List<string> clipNames = new List<string>();
        string playing;

        internal void AddClip(string name)
        {
            if (!clipNames.Contains(name)) clipNames.Add(name);
        }

        // StopAll, the one mode the game uses, stops the clip that was playing.
        public bool Play(string animation, PlayMode mode)
        {
            if (!clipNames.Contains(animation))
            {
                Debug.LogWarning("Animation " + name + " has no clip named " + animation + ".");
                return false;
            }
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }
}
