// Stand-in for the Facebook SDK's FB: signs in as the account the FACEBOOK_ACCOUNT setting names ("id;first_name;gender;picture_url"), and answers its "me" graph query.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        /// <summary>Logs the app's activation with the SDK's analytics, which this stand-in has none of.</summary>
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string[] account = Account();
            var result = new Result();
            if (account == null)
            {
                AccessToken.CurrentAccessToken = null;
                result.ResultDictionary = new Dictionary<string, object> { { "cancelled", true } };
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken();
                result.ResultDictionary = new Dictionary<string, object> { { "user_id", account[0] } };
            }
            callback(result);
        }

        /// <summary>Answers the current user's node, "me", with its id, first_name, gender and picture.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            string[] account = Account();
            var result = new Result();
            // With no account signed in, or another node asked for, the answer holds no data.
            if (IsLoggedIn && account != null && query.StartsWith("me?"))
            {
                var data = new Dictionary<string, object> { { "url", account[3] } };
                result.ResultDictionary = new Dictionary<string, object>
                {
                    { "id", account[0] },
                    { "first_name", account[1] },
                    { "gender", account[2] },
                    { "picture", new Dictionary<string, object> { { "data", data } } }
                };
            }
            callback(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>The account the setting names, split into id, first name, gender and picture URL; null when unset.</summary>
        static string[] Account()
        {
            string setting = Environment.GetEnvironmentVariable("FACEBOOK_ACCOUNT");
            return string.IsNullOrEmpty(setting) ? null : setting.Split(';', 4);
        }
    }
}
