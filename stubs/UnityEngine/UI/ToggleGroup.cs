// Stand-in for Unity's UnityEngine.UI.ToggleGroup (headless engine): keeps at most one of its toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        internal void UnregisterToggle(Toggle t) { toggles.Remove(t); }

        /// <summary>Turns every other toggle of the group off.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in toggles.ToArray()) if (t != toggle && t != null) t.isOn = false;
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in toggles) if (t != null && t.isOn) return true;
            return false;
        }

        /// <summary>Turns all toggles off (firing their events), even when switching off is not allowed.</summary>
        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in toggles.ToArray()) if (t != null) t.isOn = false;
            allowSwitchOff = old;
        }
    }
}
