// Stand-in for Unity's UnityEngine.Color32 (headless engine): an RGBA colour with byte channels.
namespace UnityEngine
{
    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }
}
