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

        // Plays the editor in edit mode: Update to the [ExecuteInEditMode] scripts of the object's tree (a prefab's
        // too), with Application.isPlaying false, as when the object is open in the editor and a field changes.
        public static void EditorUpdate(GameObject go)
        {
            Application.editing = true;
            try
            {
                foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (b.GetType().IsDefined(typeof(ExecuteInEditMode), true)) Messages.Call(b, "Update", null, false);
                }
            }
            finally
            {
                Application.editing = false;
            }
        }

        // Sends OnApplicationPause as the player does when the application is paused or resumed.
        public static void Pause(bool paused)
        {
            Scene.Broadcast(Scene.Life.OnApplicationPause, paused);
        }

        // Sends OnApplicationFocus as the player does when the application loses or regains focus.
        public static void Focus(bool focused)
        {
            Scene.Broadcast(Scene.Life.OnApplicationFocus, focused);
        }

        public static void Quit()
        {
            Application.EndSession();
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
            ResetDevices();
            HutongGames.PlayMaker.FsmVariables.GlobalVariables = new HutongGames.PlayMaker.FsmVariables();
            lock (logLock)
            {
                Log.Clear();
                Errors.Clear();
            }
        }

        // Physics, audio, input and the application.

        static void ResetDevices()
        {
            Physics.Reset();
            Input.Reset();
            Application.Reset();
            SystemInfo.accelerometer = SystemInfo.gyroscope = false;
        }

        // Delivers a collision between two objects as the physics engine would: OnCollision<phase> (phase "Enter",
        // "Stay" or "Exit") to the scripts of both, each told of the other. Their rigidbodies wake.
        public static void Collide(string phase, GameObject a, GameObject b)
        {
            Physics.Collide(phase, a, b, new Collision(a, b), new Collision(b, a));
        }

        // Whether the physics step keeps rigidbodies' spheres out of the static boxes and meshes and delivers those
        // collisions itself (off after Reset: the host then delivers them all).
        public static bool DetectContacts { get { return Physics.contacts; } set { Physics.contacts = value; } }

        // OnTrigger<phase> to the scripts of both objects, each given the other's collider.
        public static void Trigger(string phase, GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            Messages.Send(a, "OnTrigger" + phase, cb);
            Messages.Send(b, "OnTrigger" + phase, ca);
        }

        // Runs one frame in which the immediate-mode GUI button showing text is clicked, if an OnGUI draws it then.
        public static void ClickGUIButton(string text)
        {
            GUI.clicked = text;
            try { Frame(); } finally { GUI.clicked = null; }
        }

        // A blank clip of the given length.
        public static AudioClip NewAudioClip(string name, float seconds, int frequency = 44100, int channels = 2)
        {
            return new AudioClip { name = name, sampleRate = frequency, channelCount = channels, sampleCount = Mathf.RoundToInt(seconds * frequency) };
        }

        // A key, button or mouse button pressed or released now: GetKeyDown/GetKeyUp... hold during the next frame.
        public static void KeyDown(KeyCode key) { Input.keys.Set(key, true); }
        public static void KeyUp(KeyCode key) { Input.keys.Set(key, false); }
        public static void ButtonDown(string name) { Input.buttons.Set(name, true); }
        public static void ButtonUp(string name) { Input.buttons.Set(name, false); }
        public static void MouseButtonDown(int button) { Input.mouseButtons.Set(button, true); }
        public static void MouseButtonUp(int button) { Input.mouseButtons.Set(button, false); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        // Puts a finger on the screen, or moves it (same fingerId); ClearTouches lifts them all.
        public static void SetTouch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            Input.touchList.RemoveAll(t => t.fingerId == fingerId);
            Input.touchList.Add(new Touch(fingerId, position, deltaPosition, phase));
        }

        public static void ClearTouches() { Input.touchList.Clear(); }

        public static void SetGyro(Quaternion attitude, Vector3 gravity, Vector3 userAcceleration)
        {
            Input.gyro.attitudeValue = attitude;
            Input.gyro.gravityValue = gravity;
            Input.gyro.userAccelerationValue = userAcceleration;
        }

        public static Vector3 Acceleration { get { return Input.accelerationValue; } set { Input.accelerationValue = value; } }
        public static Vector3 MousePosition { get { return Input.mousePositionValue; } set { Input.mousePositionValue = value; } }
        public static DeviceOrientation DeviceOrientation { get { return Input.orientation; } set { Input.orientation = value; } }
        public static string[] JoystickNames { get { return Input.joystickNames; } set { Input.joystickNames = value; } }
        public static float CompassHeading { get { return Input.compass.heading; } set { Input.compass.heading = value; } }
        public static bool SupportsAccelerometer { get { return SystemInfo.accelerometer; } set { SystemInfo.accelerometer = value; } }
        public static bool SupportsGyroscope { get { return SystemInfo.gyroscope; } set { SystemInfo.gyroscope = value; } }

        // The player's platform and settings (a Windows player, not the editor, in English, all granted, by default);
        // PersistentDataPath is a fresh temporary folder unless set.
        public static RuntimePlatform Platform { get { return Application.platformValue; } set { Application.platformValue = value; } }
        public static bool IsEditor { get { return Application.editor; } set { Application.editor = value; } }
        public static SystemLanguage SystemLanguage { get { return Application.language; } set { Application.language = value; } }
        public static bool UserAuthorised { get { return Application.authorised; } set { Application.authorised = value; } }
        public static string PersistentDataPath { get { return Application.persistentDataPath; } set { Application.dataFolder = value; } }

        // What the game asked of the player: the last level to load, the last URL to open, whether to quit.
        public static string LastLevelRequested { get { return Application.lastLevel; } }
        public static string LastUrlOpened { get { return Application.lastUrl; } }
        public static bool QuitRequested { get { return Application.quitting; } }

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

        // The float a material hands its shader under the name (0 when never set), as the renderer reads it.
        public static float MaterialFloat(Material material, string propertyName)
        {
            float value;
            return material.floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        // A clip of the given name on the animation component, as a scene file would hold it.
        public static void AddAnimationClip(Animation animation, string name)
        {
            animation.AddClip(name);
        }

        // How long a particle system plays: its duration, whether it loops, the lifetime of its particles; and whether
        // it starts as its object becomes active.
        public static void SetParticleTiming(ParticleSystem system, float duration, bool loop, float startLifetime, bool playOnAwake = true)
        {
            system.playOnAwake = playOnAwake;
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
