// Stand-in for Best HTTP's BestHTTP.HTTPResponse: status, reason and body of a finished request.
using System.Text;
using UnityEngine;

namespace BestHTTP
{
    public class HTTPResponse
    {
        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }

        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public bool IsSuccess { get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; } }

        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }

        /// <summary>The body decoded as an image.</summary>
        public Texture2D DataAsTexture2D
        {
            get
            {
                if (Data == null) return null;
                // A new texture is made on every read, while Best HTTP's own class keeps the first
                // one it loads.
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(Data);
                return texture;
            }
        }
    }
}
