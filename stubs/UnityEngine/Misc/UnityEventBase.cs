// Stand-in for Unity's UnityEngine.Events.UnityEventBase (headless engine): the base of the UnityEvent classes.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }
}
