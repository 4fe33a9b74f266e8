// Stand-in for Unity's UnityEngine.Sprite (headless engine): a rectangle of a texture with a pivot; nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D tex;
        Rect area;
        Vector2 pivotPixels;
        float ppu = 100f;

        /// <summary>A blank 1x1 sprite (placeholders).</summary>
        internal Sprite() : this(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f) { }

        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            tex = texture;
            area = rect;
            pivotPixels = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            ppu = pixelsPerUnit;
        }

        public Texture2D texture { get { return tex; } }
        public Rect rect { get { return area; } }
        public Rect textureRect { get { return area; } }
        /// <summary>The pivot in pixels from the rect's bottom left.</summary>
        public Vector2 pivot { get { return pivotPixels; } }
        public float pixelsPerUnit { get { return ppu; } }

        /// <summary>A sprite over rect of texture; pivot is normalized (0..1).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Sprite.Create: the rect lies outside the texture");
                return null;
            }
            return new Sprite(texture, rect, pivot, pixelsPerUnit) { name = texture.name };
        }
    }
}
