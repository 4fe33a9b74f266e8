// Stand-in for Unity's UnityEngine.CustomYieldInstruction (headless engine): a coroutine waits while keepWaiting is true.
using System.Collections;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        /// <summary>Checked once a frame by the coroutine that yielded this.</summary>
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
}
