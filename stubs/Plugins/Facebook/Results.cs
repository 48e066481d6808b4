// Stand-in for the Facebook SDK's results and access token: what the sign-in and graph calls answer.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    internal sealed class Result : ILoginResult, IGraphResult
    {
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public class AccessToken
    {
        internal AccessToken()
        {
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
    }
}
