// Stand-in for Unity's UnityEngine.RectTransform (headless engine): a simple rect model on top of the Transform.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        /// <summary>Maps onto localPosition (x, y).</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        Vector2 ParentSize()
        {
            RectTransform p = parentTransform as RectTransform;
            if (p == null) return new Vector2(Screen.width, Screen.height);
            Rect r = p.rect;
            return new Vector2(r.width, r.height);
        }

        /// <summary>Size = sizeDelta plus the anchors' share of the parent's size; origin at -pivot * size.</summary>
        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize();
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * ps.x;
                float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * ps.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = ParentSize();
            if (axis == Axis.Horizontal) sizeDelta.x = size - (anchorMax.x - anchorMin.x) * ps.x;
            else sizeDelta.y = size - (anchorMax.y - anchorMin.y) * ps.y;
        }
    }
}
