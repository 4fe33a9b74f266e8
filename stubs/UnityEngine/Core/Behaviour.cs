// Stand-in for Unity's UnityEngine.Behaviour (headless engine): the enabled switch.
using UnityEngine.Headless;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledSelf = true;

        /// <summary>Enabling/disabling a MonoBehaviour sends OnEnable/OnDisable and switches its Update on/off.</summary>
        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null) return;
                if (value) Engine.Activate(mb); else Engine.Deactivate(mb, false);
            }
        }

        public bool isActiveAndEnabled { get { return enabledSelf && owner != null && owner.activeInHierarchy; } }
    }
}
