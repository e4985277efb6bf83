// Stand-in for UnityEngine.AudioSource: play state and play position run on the audio clock (AudioSettings.dspTime)
// at the source's pitch; a clip that does not loop stops at its end. No sound is made; the output data are the clip's
// samples at the play position.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        static readonly List<AudioSource> sources = new List<AudioSource>();

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        [SerializeField]
        float volumeValue = 1f;
        [SerializeField]
        float pitchValue = 1f;
        bool awoken;
        bool playing;
        double startDsp;
        // The play position at startDsp, or where a stopped source stands.
        float startTime;

        static AudioSource()
        {
            Scene.PhysicsStep += WakeAll;
        }

        internal override void Attached()
        {
            sources.Add(this);
        }

        // Sources play on awake once their object is live in the scene and enabled (checked each fixed step, so a
        // scene built in code may set the clip after AddComponent).
        static void WakeAll()
        {
            sources.RemoveAll(s => s.destroyed);
            foreach (AudioSource s in sources.ToArray())
            {
                if (s.awoken || !s.isActiveAndEnabled || s.gameObject.InAsset) continue;
                s.awoken = true;
                if (s.playOnAwake && s.clip != null) s.Play();
            }
        }

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return pitchValue; }
            set { Rebase(); pitchValue = value; }
        }

        public bool isPlaying
        {
            get
            {
                Position();
                return playing;
            }
        }

        public float time
        {
            get { return Position(); }
            set { Rebase(); startTime = value; }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(Position() * clip.frequency); }
            set { time = clip == null ? 0f : (float)value / clip.frequency; }
        }

        // Where the clip stands now; a clip that does not loop and has run out stops here.
        float Position()
        {
            if (!playing) return startTime;
            double now = AudioSettings.dspTime;
            if (now < startDsp || clip == null) return startTime;
            double at = startTime + (now - startDsp) * pitchValue;
            if (loop && clip.length > 0f) return (float)(at % clip.length);
            if (at < clip.length && at >= 0) return (float)at;
            playing = false;
            startTime = 0f;
            return 0f;
        }

        // Restarts the clock from the present position, before a change of pitch or position.
        void Rebase()
        {
            float at = Position();
            if (!playing || AudioSettings.dspTime < startDsp) return;
            startTime = at;
            startDsp = AudioSettings.dspTime;
        }

        // From the start if it was playing, else from where it stands.
        public void Play()
        {
            PlayScheduled(AudioSettings.dspTime);
        }

        public void PlayScheduled(double time)
        {
            if (isPlaying) startTime = 0f;
            playing = true;
            startDsp = time;
        }

        public void Stop()
        {
            playing = false;
            startTime = 0f;
        }

        // What the source outputs: the playing clip's samples of the channel from its play position, at its volume;
        // silence when it is stopped or its clip holds no data.
        public void GetOutputData(float[] samples, int channel)
        {
            bool on = isPlaying && clip != null;
            int at = timeSamples;
            for (int i = 0; i < samples.Length; i++)
            {
                int frame = at + i;
                if (on && loop && clip.samples > 0) frame %= clip.samples;
                samples[i] = on && frame < clip.samples ? clip.Sample(frame, channel) * volumeValue : 0f;
            }
        }
    }
}
