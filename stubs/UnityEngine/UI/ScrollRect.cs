// Stand-in for Unity's UnityEngine.UI.ScrollRect (headless engine): scroll positions that place the content in its viewport.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        /// <summary>(0, 0) is the content's bottom left in view, (1, 1) its top right.</summary>
        Vector2 normalized = new Vector2(0f, 1f);

        public RectTransform content { get; set; }

        public float horizontalNormalizedPosition { get { return normalized.x; } set { normalized.x = Mathf.Clamp01(value); Place(); } }
        public float verticalNormalizedPosition { get { return normalized.y; } set { normalized.y = Mathf.Clamp01(value); Place(); } }

        /// <summary>Moves the content (taken as pivoted at its top left) by the part of it that overhangs the viewport (the scroll view's own rect).</summary>
        void Place()
        {
            if (content == null) return;
            RectTransform view = transform as RectTransform;
            Rect v = view != null ? view.rect : new Rect(0, 0, 0, 0), c = content.rect;
            content.anchoredPosition = new Vector2(-Mathf.Max(0f, c.width - v.width) * normalized.x, Mathf.Max(0f, c.height - v.height) * (1f - normalized.y));
        }
    }
}
