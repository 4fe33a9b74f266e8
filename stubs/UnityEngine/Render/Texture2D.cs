// Stand-in for Unity's UnityEngine.Texture2D (headless engine): RGBA pixels in memory, PNG in and out.
namespace UnityEngine
{
    public sealed class Texture2D : Object
    {
        Color32[] pixels;
        int texWidth, texHeight;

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

        public int width { get { return texWidth; } }
        public int height { get { return texHeight; } }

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
