// Stand-in for Unity's UnityEngine.UI.Graphic (headless engine): colour, raycast switch and drawn alpha of a UI element.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        /// <summary>Fades the CanvasRenderer's alpha to alpha over duration seconds of engine time.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.FadeTo(alpha, duration, ignoreTimeScale);
        }

        /// <summary>Sizes the RectTransform to the graphic's own pixel size (only images have one).</summary>
        public virtual void SetNativeSize() { }
    }
}
