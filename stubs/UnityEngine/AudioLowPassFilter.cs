// Stand-in for UnityEngine.AudioLowPassFilter (Unity 4 API, its spelling kept): the filter's settings as values.
namespace UnityEngine
{
    public sealed class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f;
        public float lowpassResonaceQ = 1f;
    }
}
