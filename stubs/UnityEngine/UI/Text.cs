// Stand-in for Unity's UnityEngine.UI.Text (headless engine): a UI label.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string value = "";

        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }
}
