// Stand-in for Unity's UnityEngine.CanvasGroup (headless engine): alpha and input switches for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
