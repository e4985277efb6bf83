// Stand-in for UnityEngine.Application: the player's platform, language, paths and requests. Level loads, URLs and
// quitting are recorded for the host (Host.LastLevelRequested...); nothing is loaded or opened.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        internal static RuntimePlatform platformValue;
        internal static bool editor;
        internal static SystemLanguage language;
        internal static bool authorised;
        internal static string dataFolder;
        internal static string lastLevel;
        internal static string lastUrl;
        internal static bool quitting;
        internal static bool editing;

        static Application()
        {
            Reset();
        }

        internal static void Reset()
        {
            // The platform and language are fixed values here, a Windows player in English, unlike
            // Unity, which reports those of the machine the player runs on.
            platformValue = RuntimePlatform.WindowsPlayer;
            editor = false;
            language = SystemLanguage.English;
            authorised = true;
            dataFolder = null;
            lastLevel = lastUrl = null;
            quitting = false;
            targetFrameRate = -1;
            runInBackground = false;
        }

        // The host's folder, or a fresh temporary one.
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(dataFolder);
                }
                return dataFolder;
            }
        }

        public static RuntimePlatform platform
        {
            get { return platformValue; }
        }

        public static bool isEditor
        {
            get { return editor; }
        }

        public static bool isPlaying
        {
            get { return !editing; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return language; }
        }

        public static int targetFrameRate { get; set; }

        public static bool runInBackground { get; set; }

        public static void LoadLevel(string name)
        {
            lastLevel = name;
        }

        public static void LoadLevelAdditive(string name)
        {
            lastLevel = name;
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            lastLevel = levelName;
            return new AsyncOperation();
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            lastLevel = levelName;
            return new AsyncOperation();
        }

        public static void OpenURL(string url)
        {
            lastUrl = url;
        }

        // Ignored in the editor, as the player does.
        public static void Quit()
        {
            if (!editor) EndSession();
        }

        // OnApplicationQuit, once a session.
        internal static void EndSession()
        {
            if (quitting) return;
            quitting = true;
            Scene.Broadcast(Scene.Life.OnApplicationQuit, null);
        }

        // Writes a blank PNG (16 pixels square times superSize); a relative path is taken in persistentDataPath,
        // where a phone's player puts it.
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int scale = Math.Max(1, superSize);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width * scale, Screen.height * scale).EncodeToPNG());
        }

        /// <summary>
        /// No prompt is shown and nothing is granted or refused here, unlike Unity, which asks the
        /// user; the returned operation is already done.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            return new AsyncOperation();
        }

        /// <summary>
        /// The mode is ignored, so one flag answers for webcam and microphone alike, unlike Unity,
        /// which answers for the mode asked.
        /// </summary>
        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            return authorised;
        }
    }
}
