// Stand-in for Unity's UnityEngine.UI.Selectable (headless engine): a control that can be made non-interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        Graphic target;

        public bool interactable { get; set; } = true;

        /// <summary>The graphic the control tints (by default the Graphic on its own object, as the editor sets it).</summary>
        public Graphic targetGraphic { get { return target != null ? target : GetComponent<Graphic>(); } set { target = value; } }

        public Image image { get { return targetGraphic as Image; } }
    }
}
