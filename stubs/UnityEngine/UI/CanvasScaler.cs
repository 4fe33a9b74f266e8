// Stand-in for Unity's UnityEngine.UI.CanvasScaler (headless engine): how a canvas scales to the screen.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }
}
