// Stand-in for Unity's UnityEngine.Sprite (headless engine): a rectangle of a texture with a pivot; nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D tex;
        Rect area;

        /// <summary>A blank 1x1 sprite (placeholders).</summary>
        internal Sprite() : this(new Texture2D(1, 1), new Rect(0, 0, 1, 1)) { }

        Sprite(Texture2D texture, Rect rect)
        {
            tex = texture;
            area = rect;
        }

        public Texture2D texture { get { return tex; } }
        public Rect rect { get { return area; } }

        /// <summary>A sprite over rect of texture; pivot (normalized 0..1) only places it when drawn, and nothing is drawn here.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Sprite.Create: the rect lies outside the texture");
                return null;
            }
            return new Sprite(texture, rect) { name = texture.name };
        }
    }
}
