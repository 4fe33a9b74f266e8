// Stand-in for Unity's UnityEngine.Texture2D (headless engine): RGBA pixels in memory, PNG in and out.
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        Color32[] pixels;

        /// <summary>A blank 1x1 texture (placeholders).</summary>
        internal Texture2D() : this(1, 1) { }

        /// <summary>A texture of that size, every pixel opaque white-grey as Unity's new textures.</summary>
        public Texture2D(int width, int height)
        {
            Resize(width, height);
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(205, 205, 205, 255);
        }

        void Resize(int w, int h)
        {
            texWidth = w;
            texHeight = h;
            pixels = new Color32[w * h];
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels32(Color32[] colors) { if (colors.Length == pixels.Length) colors.CopyTo(pixels, 0); }

        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, texHeight - 1) * texWidth + Mathf.Clamp(x, 0, texWidth - 1)]; }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < texWidth && y < texHeight) pixels[y * texWidth + x] = color; }

        public void Apply() { }

        /// <summary>Copies screen pixels; nothing is drawn headless, so the screen is blank and the texture stays as it is.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Replaces size and pixels with the PNG's; a JPEG gives its size (pixels left blank: no JPEG decoder here).
        /// Returns false for data that is neither.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            Color32[] decoded = PngCodec.Decode(data, out w, out h);
            if (decoded == null && !PngCodec.JpegSize(data, out w, out h)) return false;
            Resize(w, h);
            if (decoded != null) pixels = decoded;
            return true;
        }

        /// <summary>The pixels as an RGBA PNG file.</summary>
        public byte[] EncodeToPNG() { return PngCodec.Encode(pixels, texWidth, texHeight); }

        /// <summary>The pixels encoded for upload; there is no JPEG encoder here, so this is the PNG encoding.</summary>
        public byte[] EncodeToJPG() { return EncodeToPNG(); }
    }
}
