// Stand-in for Unity's UnityEngine.Rendering.SortingGroup (headless engine): the sorting of a group of renderers.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
