// Stand-in for the Facebook SDK for Unity's result interfaces (Facebook.Unity.IResult, IGraphResult, ILoginResult, IAppRequestResult, IShareResult, IAppLinkResult).
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }
}
