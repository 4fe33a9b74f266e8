// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0> (headless engine): a one-argument event with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        /// <summary>Calls the listeners in the order they were added; a listener's exception is logged and the rest still run.</summary>
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) try { a(arg0); } catch (Exception e) { Debug.LogException(e); } }
    }
}
