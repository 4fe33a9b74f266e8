// Stand-in for Unity's UnityEngine.RenderMode (headless engine): how a Canvas is placed.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
}
