// Stand-in for Unity's UnityEngine.UI.Toggle (headless engine): an on/off control, optionally one of a ToggleGroup.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup toggleGroup;
        ToggleEvent changed = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return changed; } set { changed = value; } }

        /// <summary>Joining a group registers the toggle there (and leaves the old one).</summary>
        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null) toggleGroup.UnregisterToggle(this);
                toggleGroup = value;
                if (value != null)
                {
                    value.RegisterToggle(this);
                    if (on && IsActive()) value.NotifyToggleOn(this);
                }
            }
        }

        /// <summary>
        /// A change fires onValueChanged. In an active group: turning on turns the others off; the last one on stays on
        /// unless the group allows switching off.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (toggleGroup != null && IsActive() && (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
                {
                    on = true;
                    toggleGroup.NotifyToggleOn(this);
                }
                if (on == value) changed.Invoke(on);
            }
        }
    }
}
