// Stand-in for Unity's UnityEngine.UI.HorizontalLayoutGroup (headless engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : UIBehaviour { }
}
