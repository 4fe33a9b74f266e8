// Stand-in for Best HTTP's BestHTTP.OnRequestFinishedDelegate (response is null when no answer came).
namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
