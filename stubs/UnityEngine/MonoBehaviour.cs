// Stand-in for UnityEngine.MonoBehaviour: a script component. The frame loop (Scene) calls its lifecycle methods
// by name, private ones too; it runs coroutines and timed invocations.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;
        internal Delegate[] lifecycle;

        /// <summary>
        /// Only stored here: OnGUI runs once a frame whatever its value, while in Unity false skips
        /// the GUI layout pass.
        /// </summary>
        public bool useGUILayout { get; set; } = true;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scene.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.Call(this, methodName, value, true) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Scene.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Scene.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Scene.StopCoroutines(this, c => c.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Scene.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Scene.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Scene.AddInvocation(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scene.AddInvocation(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Scene.CancelInvocations(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Scene.CancelInvocations(this, methodName);
        }

        public bool IsInvoking()
        {
            return Scene.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Scene.IsInvoking(this, methodName);
        }
    }
}
