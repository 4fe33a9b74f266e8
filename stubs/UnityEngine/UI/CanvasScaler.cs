// Stand-in for Unity's UnityEngine.UI.CanvasScaler (headless engine): how a canvas scales to the screen.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour { }
}
