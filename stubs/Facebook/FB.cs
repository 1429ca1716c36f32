// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): FB (Init, ActivateApp, log in / out, app
// requests), the result types and AccessToken. This machine has no Facebook app and no user to sign in: FB
// initializes, no one is ever signed in (AccessToken.CurrentAccessToken stays null), a log-in attempt reports that
// the user cancelled, and an app request or a Graph API call (both need a signed-in user) reports an error.
// Calls other than Init before FB.Init throw, as the SDK does.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public enum HttpMethod
    {
        GET,
        DELETE,
    }

    public class AccessToken
    {
        AccessToken() { }

        /// <summary>The signed-in user's token: no one signs in here, so it stays null.</summary>
        public static AccessToken CurrentAccessToken { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }

    class Result : ILoginResult, IAppRequestResult, IGraphResult
    {
        internal Result(string error, bool cancelled)
        {
            Error = error;
            Cancelled = cancelled;
            ResultDictionary = new Dictionary<string, object>();
            if (cancelled) ResultDictionary["cancelled"] = true;
            if (error != null) ResultDictionary["error"] = error;
            RawResult = cancelled ? "{\"cancelled\":true}" : error != null ? "{\"error\":\"" + error + "\"}" : "{}";
        }

        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }
        public string RequestID => null;
        public IEnumerable<string> To => null;
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Whether someone is signed in: never, on this machine.</summary>
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>Reports an app activation to Facebook's analytics, which go nowhere from here.</summary>
        public static void ActivateApp()
        {
            CheckInitialized();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            CheckInitialized();
            callback?.Invoke(new Result(null, true));
        }

        public static void LogOut()
        {
            CheckInitialized();
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            CheckInitialized();
            callback?.Invoke(new Result("User is not logged in", false));
        }

        /// <summary>A Graph API call: it needs the signed-in user's access token, and no one is signed in.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            CheckInitialized();
            callback?.Invoke(new Result("An active access token must be used to query information about the current user.", false));
        }

        static void CheckInitialized()
        {
            if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
        }
    }

    public static class Utilities
    {
        public static string ToCommaSeparateList(this IEnumerable<string> list)
        {
            return list == null ? string.Empty : string.Join(",", list);
        }
    }
}
