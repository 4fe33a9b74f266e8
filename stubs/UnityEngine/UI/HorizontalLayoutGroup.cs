// Stand-in for Unity's UnityEngine.UI.HorizontalLayoutGroup (headless engine).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
