// Stand-in for Unity's UnityEngine.UI.Dropdown (headless engine): a list of options and the chosen index.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        readonly List<string> list = new List<string>();
        int index;

        /// <summary>The chosen option, clamped to the options there are.</summary>
        public int value { get { return index; } set { index = Mathf.Clamp(value, 0, Mathf.Max(0, list.Count - 1)); } }

        public void ClearOptions() { list.Clear(); index = 0; }

        public void AddOptions(List<string> names) { list.AddRange(names); }
    }
}
