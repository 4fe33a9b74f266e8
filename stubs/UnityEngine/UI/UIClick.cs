// Host helper of the headless Unity stand-in (not Unity API): clicks a Button or Toggle as a tap on it would.
namespace UnityEngine.UI
{
    public static class UIClick
    {
        /// <summary>
        /// Clicks the Button or Toggle on go if a tap could reach it: the object is active, the control enabled and
        /// interactable, no enabled CanvasGroup above makes it non-interactable, and every Canvas above is enabled. Button: onClick runs;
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
            if (control == null || !control.enabled || !control.interactable) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.interactable) return false;
            }
            return true;
        }
    }
}
