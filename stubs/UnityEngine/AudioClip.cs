// Stand-in for UnityEngine.AudioClip: a blank clip of a given length (Host.NewAudioClip makes one); no sound data.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal int sampleCount;
        internal int sampleRate = 44100;
        internal int channelCount = 2;

        public float length
        {
            get { return (float)sampleCount / sampleRate; }
        }

        public int samples
        {
            get { return sampleCount; }
        }

        public int frequency
        {
            get { return sampleRate; }
        }

        public int channels
        {
            get { return channelCount; }
        }
    }
}
