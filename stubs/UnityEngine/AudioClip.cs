// Stand-in for UnityEngine.AudioClip: a clip of a given length (Host.NewAudioClip makes one), blank until its samples
// are set.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal int sampleCount;
        internal int sampleRate = 44100;
        internal int channelCount = 2;
        float[] data;

        // Samples from the sample frame offsetSamples on, the channels interleaved.
        public bool SetData(float[] data, int offsetSamples)
        {
            if (this.data == null) this.data = new float[sampleCount * channelCount];
            int start = offsetSamples * channelCount;
            Array.Copy(data, 0, this.data, start, Math.Min(data.Length, this.data.Length - start));
            return true;
        }

        // One channel's sample at a sample frame: 0 while the clip holds no data.
        internal float Sample(int frame, int channel)
        {
            return data == null ? 0f : data[frame * channelCount + channel];
        }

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
