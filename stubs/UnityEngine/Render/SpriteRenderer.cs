// Stand-in for Unity's UnityEngine.SpriteRenderer (headless engine): the sprite and tint an object shows.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
