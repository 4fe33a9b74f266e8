// Host helper of the headless Unity stand-in (not Unity API): clicks a Button or Toggle as a tap on it would.
namespace UnityEngine.UI
{
    public static class UIClick
    {
        /// <summary>
        /// Clicks the Button or Toggle on go if a tap could reach it: the object is active, the control enabled and
        /// interactable, no CanvasGroup above blocks it, and every Canvas above is enabled. Button: onClick runs;
        /// Toggle: isOn flips (its group's rules apply). False if it can't be clicked.
        /// </summary>
        public static bool Click(GameObject go)
        {
            if (!CanClick(go)) return false;
            Button button = go.GetComponent<Button>();
            if (button != null) { button.onClick.Invoke(); return true; }
            Toggle toggle = go.GetComponent<Toggle>();
            toggle.isOn = !toggle.isOn;
            return true;
        }

        /// <summary>Whether Click(go) would reach a control.</summary>
        public static bool CanClick(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            Selectable control = (Selectable)go.GetComponent<Button>() ?? go.GetComponent<Toggle>();
            if (control == null || !control.enabled || !control.IsInteractable()) return false;
            bool groupsApply = true;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (!groupsApply || group == null || !group.enabled) continue;
                if (!group.blocksRaycasts) return false;
                groupsApply = !group.ignoreParentGroups;
            }
            return true;
        }
    }
}
