// Stand-in for Unity's UnityEngine.UI.Text (headless engine): a UI label.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string value = "";

        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
    }
}
