// Stand-in for Unity's UnityEngine.UI.Image (headless engine): a sprite shown in the UI, with its fill amount.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>0..1 (clamped).</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

        /// <summary>Sets sizeDelta to the sprite's pixel size (sprites and canvas both at 100 pixels per unit).</summary>
        public override void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
