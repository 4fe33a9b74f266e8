// Stand-in for Unity's UnityEngine.MonoBehaviour (headless engine): life-cycle state, coroutines, Invoke.
using System.Collections;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableSent, started, startQueued;

        /// <summary>Runs the first step now, the rest on the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        /// <summary>Stops a coroutine this behaviour started: it runs no further step.</summary>
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }

        /// <summary>Calls the parameterless method methodName after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
    }
}
