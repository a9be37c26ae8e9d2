// Stand-in for Unity's coroutines: Coroutine, the yield instructions, and the scheduler the frame loop steps.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        /// <summary>A coroutine that yielded this instruction waits while it is true.</summary>
        internal virtual bool KeepWaiting => false;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float seconds;
        float until = -1;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }

        internal override bool KeepWaiting
        {
            get
            {
                if (until < 0) until = Time.time + seconds;
                if (Time.time < until - 1e-4f) return true;
                until = -1;
                return false;
            }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        YieldInstruction waitFor;
        bool endOfFrame, done;
        int frame;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal override bool KeepWaiting => !done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        /// <summary>Runs the routine to its next yield; a yielded IEnumerator runs nested at once.</summary>
        void Advance()
        {
            waitFor = null;
            endOfFrame = false;
            frame = Time.frameCount;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForEndOfFrame _: endOfFrame = true; break;
                    case YieldInstruction y: waitFor = y; _ = y.KeepWaiting; break;
                }
                return;
            }
            Stop();
        }

        /// <summary>Ends the routine; those waiting on it go on at once, as in Unity.</summary>
        internal void Stop()
        {
            if (done) return;
            done = true;
            running.Remove(this);
            foreach (var c in running.ToArray())
                if (c.waitFor == this && c.owner && c.owner.gameObject.activeInHierarchy) c.Advance();
        }

        internal static void Step(bool atEndOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.Stop();
                else if (c.endOfFrame == atEndOfFrame && (atEndOfFrame || c.frame != Time.frameCount) && !(c.waitFor?.KeepWaiting ?? false))
                    c.Advance();
            }
        }
    }
}
