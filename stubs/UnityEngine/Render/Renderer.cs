// Stand-in for Unity's UnityEngine.Renderer (headless engine): draw switch and sorting; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
}
