// Stand-in for Unity's UnityEngine.UI.LayoutGroup (headless engine): the base of the layout groups (no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }
}
