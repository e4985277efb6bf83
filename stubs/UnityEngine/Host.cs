// The host API of the engine stand-in: what Unity's player did around the game's scripts. Used by the start
// program and the tests only, never by the game: run frames, reset the scene, make prefabs, read the log.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Host
    {
        static readonly object logLock = new object();

        static Host()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        // Real seconds that one frame lasts.
        public static float FrameTime = 1f / 60f;

        // Every line logged through Debug, and the errors and exceptions among them.
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Errors = new List<string>();

        // Whether logged lines are also written to the console.
        public static bool Echo = true;

        public static void Frame()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scene.Frame(FrameTime);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        // Runs frames until the given real seconds have passed.
        public static void RunSeconds(float seconds)
        {
            Frames(Mathf.CeilToInt(seconds / FrameTime - 1e-4f));
        }

        // A new prefab: an asset whose scripts never run; Instantiate makes live copies of it. Give it its children
        // (parent them first) and components as a scene file would.
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        // Sends OnApplicationPause and OnApplicationQuit as the player does.
        public static void Pause(bool paused)
        {
            Scene.Broadcast(Scene.Life.OnApplicationPause, paused);
        }

        public static void Quit()
        {
            Scene.Broadcast(Scene.Life.OnApplicationQuit, null);
        }

        // Ends the play session (OnApplicationQuit), destroys everything and restarts the clock: a fresh, empty scene.
        public static void Reset()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Quit();
            Scene.Clear();
            Time.Reset();
            Random.seed = 0;
            Screen.Reset();
            WebCamTexture.hostDevices = new WebCamDevice[0];
            HutongGames.PlayMaker.FsmVariables.GlobalVariables = new HutongGames.PlayMaker.FsmVariables();
            lock (logLock)
            {
                Log.Clear();
                Errors.Clear();
            }
        }

        // The display: its size in pixels, dots per inch, and the way up it is held (landscape when wider).
        public static void SetScreen(int width, int height, float dpi = 96f)
        {
            Screen.widthValue = width;
            Screen.heightValue = height;
            Screen.dpiValue = dpi;
            Screen.orientationValue = width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }

        public static void SetScreenOrientation(ScreenOrientation orientation)
        {
            Screen.orientationValue = orientation;
        }

        // The device cameras WebCamTexture finds, each with the resolution it delivers.
        public static void AddWebCamDevice(string name, bool isFrontFacing, int width, int height)
        {
            WebCamDevice d = new WebCamDevice { deviceName = name, frontFacing = isFrontFacing, width = width, height = height };
            WebCamTexture.hostDevices = new List<WebCamDevice>(WebCamTexture.hostDevices) { d }.ToArray();
        }

        // A material asset, as a scene file would hold one, to give its properties (SetColor, SetFloat...).
        public static Material NewMaterial(string name)
        {
            return new Material(name);
        }

        // A clip of the given name on the animation component, as a scene file would hold it.
        public static void AddAnimationClip(Animation animation, string name)
        {
            animation.AddClip(name);
        }

        // How long a particle system plays: its duration, whether it loops, the lifetime of its particles.
        public static void SetParticleTiming(ParticleSystem system, float duration, bool loop, float startLifetime)
        {
            system.duration = duration;
            system.loop = loop;
            system.startLifetime = startLifetime;
        }

        // The terrain's surface height at world (x, z), relative to the terrain's position.
        public static void SetTerrainHeight(Terrain terrain, Func<float, float, float> heightAt)
        {
            terrain.heightAt = heightAt;
        }

        internal static void Write(LogType type, object message)
        {
            string text = (type == LogType.Log ? "" : type + ": ") + (message == null ? "Null" : message.ToString());
            lock (logLock)
            {
                Log.Add(text);
                if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) Errors.Add(text);
                if (Echo) Console.WriteLine(text);
            }
        }
    }
}
