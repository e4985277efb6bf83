// Stand-in for UnityEngine.ParticleSystem (Unity 4 API): play state only, on the frame clock; no particles.
// A looping system plays until stopped; one that does not loop plays for its duration plus the lifetime of the
// last particles it emitted. The scene sets those through Host.SetParticleTiming (looping, 5 s and 5 s, by default).
// One that plays on awake (the default, as in Unity) starts each time its object becomes active in the scene.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        internal float duration = 5f;
        [SerializeField]
        internal bool loop = true;
        [SerializeField]
        internal float startLifetime = 5f;
        [SerializeField]
        Color startColorValue = Color.white;
        [SerializeField]
        internal bool playOnAwake = true;
        bool playing;
        float playedAt;

        public Color startColor
        {
            get { return startColorValue; }
            set { startColorValue = value; }
        }

        public bool isPlaying
        {
            get { return playing && (loop || Time.time - playedAt < duration + startLifetime); }
        }

        public void Play()
        {
            if (isPlaying) return;
            playing = true;
            playedAt = Time.time;
        }

        internal void Awaken()
        {
            if (!playOnAwake) return;
            playing = true;
            playedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
