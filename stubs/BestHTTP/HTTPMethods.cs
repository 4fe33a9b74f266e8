// Stand-in for Best HTTP's BestHTTP.HTTPMethods.
namespace BestHTTP
{
    public enum HTTPMethods : byte
    {
        Get,
        Post,
    }
}
