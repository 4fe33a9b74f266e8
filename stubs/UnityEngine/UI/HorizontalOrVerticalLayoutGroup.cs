// Stand-in for Unity's UnityEngine.UI.HorizontalOrVerticalLayoutGroup (headless engine).
namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }
}
