// Part of the engine stand-in: finds and calls a script's methods by name (private ones and inherited ones too),
// as SendMessage, Invoke, StartCoroutine(string) and the lifecycle calls do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        // The methods of that name with at most one parameter, most derived first.
        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (cache)
            {
                MethodInfo[] found;
                if (cache.TryGetValue((type, name), out found)) return found;
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                        if (m.IsVirtual && list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) continue;
                        list.Add(m);
                    }
                }
                found = list.ToArray();
                cache[(type, name)] = found;
                return found;
            }
        }

        static MethodInfo Choose(MethodInfo[] methods, object value)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; }
                else if (one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = m;
            }
            return value != null ? (one ?? none) : (none ?? one);
        }

        // Calls the named method on the target; returns what it returned, or null. Throws nothing: a receiver's
        // exception is logged, as the engine does.
        internal static object Call(MonoBehaviour target, string name, object value, bool returnRoutine)
        {
            MethodInfo m = Choose(Find(target.GetType(), name), value);
            if (m == null) return null;
            object result = Invoke(target, m, value);
            if (!returnRoutine && result is IEnumerator) target.StartCoroutine((IEnumerator)result);
            return result;
        }

        internal static object Invoke(object target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // Sends the message to every script of an active game object; true if any had the method.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                MethodInfo m = Choose(Find(mb.GetType(), name), value);
                if (m == null) continue;
                received = true;
                object result = Invoke(mb, m, value);
                if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
            }
            return received;
        }
    }
}
