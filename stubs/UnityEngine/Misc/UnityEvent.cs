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

        /// <summary>Calls the listeners in the order they were added; a listener's exception is logged and the rest still run.</summary>
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) try { a(); } catch (Exception e) { Debug.LogException(e); } }
    }
}
