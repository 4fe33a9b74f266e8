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

        public Image image { get { return targetGraphic as Image; } set { target = value; } }

        /// <summary>Interactable, and no CanvasGroup above it says otherwise.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool ignoreParents = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    ignoreParents |= g.ignoreParentGroups;
                }
                if (ignoreParents) break;
            }
            return true;
        }
    }
}
