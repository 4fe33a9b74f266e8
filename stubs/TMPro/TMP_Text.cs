// Stand-in for TextMesh Pro's TMPro.TMP_Text: a UI label holding its text (concrete here, so a blank one can be placed).
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        private string value = "";

        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
    }
}
