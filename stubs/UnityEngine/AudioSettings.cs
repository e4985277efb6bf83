// Stand-in for UnityEngine.AudioSettings: the audio clock, which runs with the frame clock's unscaled time.
namespace UnityEngine
{
    public sealed class AudioSettings
    {
        public static double dspTime
        {
            get { return Time.unscaledTime; }
        }
    }
}
