// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerTexture (headless engine): the body decoded as an image.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D decoded;

        /// <summary>The image (decoded once); null if the body is not an image.</summary>
        public Texture2D texture
        {
            get
            {
                if (decoded != null || data == null) return decoded;
                Texture2D t = new Texture2D(2, 2);
                if (t.LoadImage(data)) decoded = t;
                return decoded;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture handler = www.downloadHandler as DownloadHandlerTexture;
            return handler == null ? null : handler.texture;
        }
    }
}
