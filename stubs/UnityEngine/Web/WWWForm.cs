// Stand-in for Unity's UnityEngine.WWWForm (headless engine): the fields and files of a form post.
namespace UnityEngine
{
    /// <summary>The one taker of a form here (FB.API's photo upload) does not read it, so nothing is kept.</summary>
    public sealed class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddBinaryData(string fieldName, byte[] contents) { }
    }
}
