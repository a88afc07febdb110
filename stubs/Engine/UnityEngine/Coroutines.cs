// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds, CustomYieldInstruction, AsyncOperation and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Only isDone exists here; Unity's AsyncOperation also reports progress and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    internal static class CoroutineRunner
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.isDestroyed || !owner.gameObject.activeInHierarchy || owner.gameObject.InAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c != null)
            {
                c.done = true;
                running.Remove(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    Stop(c);
                }
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }

        // Called once per frame after Update.
        internal static void Resume()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && Ready(c))
                {
                    Step(c);
                }
            }
        }

        private static bool Ready(Coroutine c)
        {
            if (c.yieldFrame >= Time.frameCount)
            {
                return false;
            }
            object w = c.waitingOn;
            if (w is WaitForSeconds)
            {
                return Time.time >= c.resumeTime;
            }
            if (w is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            if (w is Coroutine nested)
            {
                return nested.done;
            }
            if (w is AsyncOperation operation)
            {
                return operation.isDone;
            }
            return true;
        }

        // Runs the coroutine up to its next yield.
        private static void Step(Coroutine c)
        {
            c.waitingOn = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Stop(c);
                    PlayerLoop.ReportException(e);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds wait)
                {
                    c.resumeTime = Time.time + wait.seconds;
                }
                return;
            }
            c.done = true;
            running.Remove(c);
        }
    }
}
