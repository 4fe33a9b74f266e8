// Stand-in for the Facebook SDK for Unity's result objects: one class carrying every result interface.
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>One answer of the local stand-in.</summary>
    internal class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult, IAppLinkResult
    {
        public string Error { get; private set; }
        public bool Cancelled { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public AccessToken AccessToken { get; set; }
        public string RequestID { get; set; }
        public string Url { get; set; }

        public Result(Dictionary<string, object> dictionary)
        {
            // The dictionary is kept as given, with no raw JSON text; the real SDK parses it from
            // the response.
            ResultDictionary = dictionary;
        }

        public static Result Fail(string error)
        {
            Result r = new Result(new Dictionary<string, object> { { "error", error } });
            r.Error = error;
            return r;
        }

        public static Result Cancel()
        {
            Result r = new Result(new Dictionary<string, object> { { "cancelled", true } });
            r.Cancelled = true;
            return r;
        }
    }
}
