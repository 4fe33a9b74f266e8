// Stand-in for Unity's UnityEngine.UI.InputField (headless engine): an editable text control.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string value = "";

        public string text { get { return value; } set { this.value = value ?? ""; } }
    }
}
