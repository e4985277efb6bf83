// Stand-in for UnityEngine.Time: the frame clock, advanced by the host a fixed step a frame, scaled by timeScale.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static float frameTime;
        internal static float frameDeltaTime;
        internal static float fixedTimeValue;
        internal static bool inFixedStep;
        internal static float unscaledTimeValue;
        internal static float unscaledDeltaTimeValue;
        internal static int frameCountValue;
        internal static float levelLoadTime;
        static float timeScaleValue = 1f;

        public static float time
        {
            get { return inFixedStep ? fixedTimeValue : frameTime; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
        }

        /// <summary>
        /// Unity smooths deltaTime over recent frames, but this stub returns the last frame's
        /// deltaTime unchanged.
        /// </summary>
        public static float smoothDeltaTime
        {
            get { return frameDeltaTime; }
        }

        public static float fixedTime
        {
            get { return fixedTimeValue; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = value < 0f ? 0f : value; }
        }

        public static float unscaledTime
        {
            get { return unscaledTimeValue; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDeltaTimeValue; }
        }

        /// <summary>
        /// This stub returns the same host-advanced unscaled clock as unscaledTime, while Unity
        /// reads the real time since the player started.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return unscaledTimeValue; }
        }

        public static float timeSinceLevelLoad
        {
            get { return frameTime - levelLoadTime; }
        }

        public static int frameCount
        {
            get { return frameCountValue; }
        }

        internal static void Reset()
        {
            frameTime = frameDeltaTime = fixedTimeValue = unscaledTimeValue = unscaledDeltaTimeValue = levelLoadTime = 0f;
            frameCountValue = 0;
            inFixedStep = false;
            timeScaleValue = 1f;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 0.3333333f;
        }
    }
}
