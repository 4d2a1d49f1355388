// Stand-in for Unity's coroutine scheduler (Coroutine, WaitForSeconds, nested routines, waiting
// on WWW), written for this project. Coroutines without an owner are the engine-level ones UniRx uses.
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

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double resumeAt;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static bool Any => running.Count > 0;

        internal static Coroutine Start(IEnumerator routine, MonoBehaviour owner)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!ReferenceEquals(owner, null) && !owner.gameObject.activeInHierarchy)
            {
                Engine.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(routine, owner);
            running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Stop(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Stop(co);
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = yielded;
                co.yieldFrame = Engine.inFrame ? Time.frameCount : Time.frameCount - 1;
                if (yielded is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= Time.frameCount) return false;
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.now + 1e-6 >= co.resumeAt;
                case WWW www: return www.isDone;
                case Coroutine other: return other.done;
                // Any other yielded value, null included, resumes in a later frame's tick after
                // Update. Unity gives some yield instructions their own point in the frame:
                // WaitForEndOfFrame resumes at the end of the same frame, and WaitForFixedUpdate
                // resumes after the fixed step.
                default: return true;
            }
        }

        /// <summary>Resumes each ready coroutine once; one waiting on another resumes in the frame that one ends.</summary>
        internal static void Tick()
        {
            var resumed = new HashSet<Coroutine>();
            bool progress = true;
            while (progress)
            {
                progress = false;
                foreach (Coroutine co in running.ToArray())
                {
                    if (co.done || resumed.Contains(co) || !Ready(co)) continue;
                    resumed.Add(co);
                    Advance(co);
                    progress = true;
                }
            }
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        internal static void StopOwnedBy(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (ReferenceEquals(co.owner, owner)) Stop(co);
        }

        /// <summary>Deactivating an object stops the coroutines of its behaviours.</summary>
        internal static void StopInactive()
        {
            foreach (Coroutine co in running.ToArray())
                if (!ReferenceEquals(co.owner, null) && !co.owner.gameObject.activeInHierarchy) Stop(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.done = true;
            running.Clear();
        }
    }
}
