// Stand-in for Unity's UnityEngine.Texture (headless engine): an image's size.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int texWidth, texHeight;

        public virtual int width { get { return texWidth; } set { texWidth = value; } }
        public virtual int height { get { return texHeight; } set { texHeight = value; } }
    }
}
