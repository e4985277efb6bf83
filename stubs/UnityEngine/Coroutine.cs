// Stand-in for UnityEngine.Coroutine: a running coroutine, stepped by the frame loop at the point its last
// yield asks for (next frame, after seconds, after a fixed step, at the end of the frame, or after another).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a stack of enumerators, so a yielded IEnumerator runs to its end before the outer one
    /// resumes. Step advances the routine to the next real wait and records it. Due lets the frame
    /// loop test each call point against that wait; seconds, plain yields and other instructions
    /// are checked only at the NextFrame point.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, FixedStep, EndOfFrame, Instruction, Done }

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        int waitFrame;
        float waitUntil;
        YieldInstruction waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool IsDone
        {
            get { return wait == Wait.Done; }
        }

        internal override bool KeepWaiting
        {
            get { return !IsDone; }
        }

        internal void Stop()
        {
            wait = Wait.Done;
        }

        // Whether the frame loop, at the given point, should step this coroutine now.
        internal bool Due(Wait point)
        {
            switch (wait)
            {
                case Wait.NextFrame: return point == Wait.NextFrame && Time.frameCount > waitFrame;
                case Wait.Seconds: return point == Wait.NextFrame && Time.time >= waitUntil;
                case Wait.Instruction: return point == Wait.NextFrame && !waitOn.KeepWaiting;
                default: return wait == point;
            }
        }

        // Runs the routine until its next yield and records what it waits for.
        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    wait = Wait.Done;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds)
                {
                    wait = Wait.Seconds;
                    waitUntil = Time.time + ((WaitForSeconds)yielded).seconds;
                }
                else if (yielded is WaitForFixedUpdate)
                {
                    wait = Wait.FixedStep;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                }
                else if (yielded is YieldInstruction && ((YieldInstruction)yielded).KeepWaiting)
                {
                    wait = Wait.Instruction;
                    waitOn = (YieldInstruction)yielded;
                }
                else if (yielded is YieldInstruction)
                {
                    continue;
                }
                else
                {
                    wait = Wait.NextFrame;
                    waitFrame = Time.frameCount;
                }
                return;
            }
            wait = Wait.Done;
        }
    }
}
