// Stand-in for Unity's UnityEngine.UI.ScrollRect (headless engine): scroll positions that place the content in its viewport.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        Vector2 normalized = new Vector2(0f, 1f);

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }

        /// <summary>(0, 0) is the content's bottom left in view, (1, 1) its top right.</summary>
        public Vector2 normalizedPosition
        {
            get { return normalized; }
            set { normalized = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y)); Place(); }
        }

        public float horizontalNormalizedPosition { get { return normalized.x; } set { normalizedPosition = new Vector2(value, normalized.y); } }
        public float verticalNormalizedPosition { get { return normalized.y; } set { normalizedPosition = new Vector2(normalized.x, value); } }

        public void StopMovement() { velocity = Vector2.zero; }

        /// <summary>Moves the content (taken as pivoted at its top left) by the part of it that overhangs the viewport.</summary>
        void Place()
        {
            if (content == null) return;
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            Rect v = view != null ? view.rect : new Rect(0, 0, 0, 0), c = content.rect;
            float x = horizontal ? -Mathf.Max(0f, c.width - v.width) * normalized.x : content.anchoredPosition.x;
            float y = vertical ? Mathf.Max(0f, c.height - v.height) * (1f - normalized.y) : content.anchoredPosition.y;
            content.anchoredPosition = new Vector2(x, y);
        }
    }
}
