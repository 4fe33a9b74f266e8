// Stand-in for Unity's UnityEngine.Events.UnityEvent (headless engine): a parameterless event with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>Calls the listeners in the order they were added.</summary>
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}
