// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (headless engine): the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>Enabled and on an active object.</summary>
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
