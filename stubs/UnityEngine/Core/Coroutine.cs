// Stand-in for Unity's UnityEngine.Coroutine (headless engine): one running coroutine and what it waits for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Async }

        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        internal Wait wait;
        internal int yieldFrame;
        float resumeAt;
        AsyncOperation operation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Whether the wait is over in the normal (after-Update) phase.</summary>
        internal bool Ready()
        {
            if (done || yieldFrame >= Time.frameCount) return false;
            switch (wait)
            {
                case Wait.NextFrame: return true;
                case Wait.Seconds: return Time.time >= resumeAt;
                case Wait.Async: return operation.isDone;
                default: return false;
            }
        }

        /// <summary>Runs until the next yield; nested enumerators run inline as sub-coroutines.</summary>
        internal void Resume()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                yieldFrame = Time.frameCount;
                wait = Wait.NextFrame;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                Coroutine c = y as Coroutine;
                if (c != null)
                {
                    if (c.done) continue;
                    wait = Wait.Routine;
                    c.waiters.Add(this);
                }
                else if (y is WaitForSeconds) { wait = Wait.Seconds; resumeAt = Time.time + ((WaitForSeconds)y).seconds; }
                else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
                else if (y is AsyncOperation) { wait = Wait.Async; operation = (AsyncOperation)y; }
                // Any other yielded value waits one frame here; Unity resumes a WaitForFixedUpdate
                // right after the next FixedUpdate instead.
                return;
            }
        }

        internal void Stop() { done = true; }

        void Finish()
        {
            done = true;
            foreach (Coroutine w in waiters.ToArray()) if (!w.done && w.wait == Wait.Routine) w.Resume();
            waiters.Clear();
        }
    }
}
