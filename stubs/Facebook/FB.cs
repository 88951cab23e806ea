// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): Login logs in and calls back,
// API answers Graph paths from the data a host or test put in graph, an error otherwise; Feed,
// AppRequest, GetDeepLink and AppEvents.LogEvent record what they were sent and call back. The
// public fields below are the stand-in's control surface, not the SDK's API.
using System.Collections.Generic;
using Facebook;

public static class FB
{
    /// <summary>
    /// Graph path → JSON text the API answers with.
    /// </summary>
    public static readonly Dictionary<string, string> graph = new Dictionary<string, string>();

    /// <summary>
    /// Every call made: its name, then its arguments.
    /// </summary>
    public static readonly List<object[]> sent = new List<object[]>();

    /// <summary>
    /// When set, the next logins fail with this error.
    /// </summary>
    public static string loginError;

    /// <summary>
    /// When true, the next logins are cancelled by the player.
    /// </summary>
    public static bool loginCancelled;

    public static bool IsLoggedIn { get; private set; }

    public static void Login(string scope, FacebookDelegate callback)
    {
        sent.Add(new object[] { "Login", scope });
        IsLoggedIn = loginError == null && !loginCancelled;
        Answer(callback, loginCancelled ? "{\"cancelled\":true}" : "{}", loginError);
    }

    public static void Logout()
    {
        sent.Add(new object[] { "Logout" });
        IsLoggedIn = false;
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        sent.Add(new object[] { "AppRequest", message, to, filters, excludeIds, maxRecipients, data, title });
        Answer(callback, "{\"request\":\"" + sent.Count + "\"}", null);
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        sent.Add(new object[] { "Feed", toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties });
        Answer(callback, "{\"post_id\":\"" + sent.Count + "\"}", null);
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        sent.Add(new object[] { "API", query, method });
        string text;
        if (IsLoggedIn && graph.TryGetValue(query, out text))
        {
            Answer(callback, text, null);
        }
        else
        {
            Answer(callback, null, IsLoggedIn ? "No answer for " + query : "Not logged in");
        }
    }

    public static void GetDeepLink(FacebookDelegate callback)
    {
        sent.Add(new object[] { "GetDeepLink" });
        Answer(callback, string.Empty, null);
    }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            sent.Add(new object[] { "LogEvent", logEvent, valueToSum, parameters });
        }
    }

    /// <summary>
    /// Logs out and forgets the data and calls (host control).
    /// </summary>
    public static void Reset()
    {
        IsLoggedIn = false;
        loginError = null;
        loginCancelled = false;
        graph.Clear();
        sent.Clear();
    }

    private static void Answer(FacebookDelegate callback, string text, string error)
    {
        if (callback != null)
        {
            callback(new FBResult(text, error));
        }
    }
}
