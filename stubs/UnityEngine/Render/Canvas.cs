// Stand-in for Unity's UnityEngine.Canvas (headless engine): a UI root; a disabled canvas shows and clicks nothing.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}
