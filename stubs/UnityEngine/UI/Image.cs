// Stand-in for Unity's UnityEngine.UI.Image (headless engine): a sprite shown in the UI, with its fill amount.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

        float fill = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public bool preserveAspect { get; set; }

        /// <summary>0..1 (clamped).</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

        /// <summary>Sets sizeDelta to the sprite's pixel size (at the canvas's 100 pixels per unit).</summary>
        public override void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            float scale = 100f / sprite.pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
        }
    }
}
