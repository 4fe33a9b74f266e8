// Stand-in for the Facebook SDK for Unity's Facebook.Unity.HttpMethod.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }
}
