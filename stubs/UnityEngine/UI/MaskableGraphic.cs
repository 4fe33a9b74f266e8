// Stand-in for Unity's UnityEngine.UI.MaskableGraphic (headless engine): a Graphic a Mask may clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }
}
