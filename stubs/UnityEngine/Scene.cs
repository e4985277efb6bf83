// Part of the engine stand-in: the scene's objects and the frame loop that drives them in Unity's order
// (Awake, OnEnable, Start before the first update, FixedUpdate on the fixed step, Update, coroutines, Invoke,
// LateUpdate, OnGUI, end of frame, then the objects destroyed during the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal enum Life { Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy, OnGUI, OnApplicationQuit, OnApplicationPause, OnApplicationFocus }

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, MethodInfo[]> lifeMethods = new Dictionary<Type, MethodInfo[]>();
        static readonly string[] lifeNames = Enum.GetNames(typeof(Life));
        internal static int suspended;

        // Steps of the physics stand-ins, run after each FixedUpdate pass.
        internal static event Action PhysicsStep;

        class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
            internal float rate;
        }

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static GameObject[] GameObjectsSnapshot()
        {
            return gameObjects.Where(go => !go.destroyed && !go.InAsset).ToArray();
        }

        internal static Type FindType(string name)
        {
            return typeof(Scene).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static MethodInfo[] LifeMethods(Type type)
        {
            lock (lifeMethods)
            {
                MethodInfo[] methods;
                if (!lifeMethods.TryGetValue(type, out methods))
                {
                    methods = new MethodInfo[lifeNames.Length];
                    for (int i = 0; i < lifeNames.Length; i++)
                    {
                        MethodInfo[] found = Messages.Find(type, lifeNames[i]);
                        methods[i] = found.Length > 0 ? found[0] : null;
                    }
                    lifeMethods[type] = methods;
                }
                return methods;
            }
        }

        // Calls a lifecycle method if the script has one; IEnumerator ones run as coroutines.
        internal static void Call(MonoBehaviour b, Life life, object arg = null)
        {
            MethodInfo[] methods = LifeMethods(b.GetType());
            if (b.lifecycle == null)
            {
                b.lifecycle = new Delegate[methods.Length];
                for (int i = 0; i < methods.Length; i++)
                {
                    MethodInfo m = methods[i];
                    if (m == null || m.GetParameters().Length != 0) continue;
                    // Unity lets only some messages, Start among them, be coroutines and reports
                    // an error for a coroutine Update, whereas here any of these lifecycle methods
                    // that returns IEnumerator starts a new coroutine each time it is called.
                    if (m.ReturnType == typeof(void)) b.lifecycle[i] = m.CreateDelegate(typeof(Action), b);
                    else if (m.ReturnType == typeof(IEnumerator)) b.lifecycle[i] = m.CreateDelegate(typeof(Func<IEnumerator>), b);
                }
            }
            Delegate d = b.lifecycle[(int)life];
            try
            {
                if (d is Action) ((Action)d)();
                else if (d is Func<IEnumerator>) b.StartCoroutine(((Func<IEnumerator>)d)());
                else if (methods[(int)life] != null) Messages.Call(b, lifeNames[(int)life], arg, false);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void ComponentAttached(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !c.gameObject.InAsset) behaviours.Add(b);
        }

        // AddComponent on a live object: Awake now, then OnEnable.
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || suspended > 0 || c.gameObject.InAsset || !c.gameObject.activeInHierarchy) return;
            Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, Life.Awake);
            }
            if (Runs(b) && !b.enableCalled)
            {
                b.enableCalled = true;
                Call(b, Life.OnEnable);
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, Life.OnDisable);
            }
        }

        // A game object's activity in the hierarchy may have changed (SetActive, reparenting, a new clone).
        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            if (suspended > 0 || go.InAsset || go.activeInHierarchy == wasActive) return;
            if (go.activeInHierarchy) WakeTree(go);
            else SleepTree(go);
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.destroyed) Wake(b);
                else if (c is ParticleSystem) ((ParticleSystem)c).Awaken();
            }
            foreach (Transform child in go.transform.ChildrenSnapshot()) WakeTree(child.gameObject);
        }

        static void SleepTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null) continue;
                Sleep(b);
                StopCoroutines(b, co => true);
            }
            foreach (Transform child in go.transform.ChildrenSnapshot()) SleepTree(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Sleep(b);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            Coroutine co = new Coroutine(owner, routine, methodName);
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.Stop();
                return co;
            }
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && which(co)) co.Stop();
            }
        }

        static void StepCoroutines(Coroutine.Wait point)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.IsDone && co.Due(point)) co.Step();
            }
            coroutines.RemoveAll(co => co.IsDone);
        }

        internal static void AddInvocation(MonoBehaviour owner, string method, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal static void CancelInvocations(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Exists(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvocations()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!invocations.Contains(inv) || Time.time < inv.time) continue;
                if (inv.rate > 0f) inv.time += inv.rate;
                else invocations.Remove(inv);
                Messages.Call(inv.owner, inv.method, null, false);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                if (!go.InAsset) SleepTree(go);
                EndTree(go);
                go.transform.DetachFromParent();
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
            }
            else if (c != null)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                {
                    Sleep(b);
                    End(b);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void End(MonoBehaviour b)
        {
            StopCoroutines(b, co => true);
            CancelInvocations(b, null);
            if (b.awoken && !b.destroyed) Call(b, Life.OnDestroy);
            b.destroyed = true;
            behaviours.Remove(b);
        }

        static void EndTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) End(b);
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.ChildrenSnapshot()) EndTree(child.gameObject);
            go.destroyed = true;
            gameObjects.Remove(go);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                MonoBehaviour[] pending = behaviours.Where(b => !b.started && b.awoken && Runs(b)).ToArray();
                if (pending.Length == 0) return;
                foreach (MonoBehaviour b in pending) EnsureStarted(b);
            }
        }

        static void EnsureStarted(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Call(b, Life.Start);
        }

        static void RunPhase(Life life)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.awoken || !Runs(b)) continue;
                EnsureStarted(b);
                if (Runs(b)) Call(b, life);
            }
        }

        // One frame of the game loop.
        internal static void Frame(float step)
        {
            Time.frameCountValue++;
            Time.unscaledDeltaTimeValue = step;
            Time.unscaledTimeValue += step;
            Time.frameDeltaTime = Math.Min(step, Time.maximumDeltaTime) * Time.timeScale;
            Time.frameTime += Time.frameDeltaTime;

            RunStarts();
            while (Time.fixedDeltaTime > 0f && Time.fixedTimeValue + Time.fixedDeltaTime <= Time.frameTime + 1e-5f)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    RunPhase(Life.FixedUpdate);
                    if (PhysicsStep != null) PhysicsStep();
                    StepCoroutines(Coroutine.Wait.FixedStep);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            RunPhase(Life.Update);
            StepCoroutines(Coroutine.Wait.NextFrame);
            RunInvocations();
            RunPhase(Life.LateUpdate);
            // Unity calls OnGUI once for each GUI event, so at least twice per frame for layout
            // and repaint, whereas here it runs once per frame.
            RunPhase(Life.OnGUI);
            StepCoroutines(Coroutine.Wait.EndOfFrame);

            foreach (KeyValuePair<Object, float> entry in doomed.ToArray())
            {
                if (entry.Value > Time.time) continue;
                doomed.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        internal static void Broadcast(Life life, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, life, arg);
            }
        }

        internal static void Clear()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.isAsset) DestroyNow(go);
            }
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invocations.Clear();
            doomed.Clear();
        }
    }
}
