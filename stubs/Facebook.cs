// Stand-in for the Facebook SDK (Facebook.Unity), not the SDK: sign-in grants the permissions
// asked for to the test user of servers.json, and FB.API answers that user's profile and friends.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = "";
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;
        public string UserId, TokenString;
        public IEnumerable<string> Permissions;
    }

    public static class FB
    {
        public static bool IsInitialized, IsLoggedIn;
        static JsonObject user;
        /// <summary>The test user's profile, from servers.json.</summary>
        public static JsonObject User => user ??= StandInServer.Data["facebook"].AsObject();

        /// <summary>
        /// Unlike the SDK, which initialises asynchronously and may call onHideUnity, this stub
        /// calls onInitComplete before returning and ignores onHideUnity.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("FB: initialised");
            onInitComplete();
        }

        public static void ActivateApp() => Debug.Log("FB: app activated");

        /// <summary>
        /// No login dialog and no cancelling here: the callback runs at once with no error, whereas
        /// the SDK lets the user decline.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken { UserId = (string)User["id"], TokenString = (string)User["token"], Permissions = permissions.ToList() };
            IsLoggedIn = true;
            Debug.Log("FB: logged in as " + User["id"]);
            callback(new Result());
        }

        /// <summary>Answers "me?fields=..." with those of the fields the profile has, and "/me/friends".</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var answer = new JsonObject();
            if (query.StartsWith("/me/friends"))
                answer["data"] = User["friends"].DeepClone();
            else if (query.StartsWith("me?fields="))
                foreach (string field in query.Substring(10).Split(','))
                    if (User[field] != null) answer[field] = (string)User[field];
            var result = new Result { RawResult = answer.ToJsonString(), Error = answer.Count == 0 ? "unsupported request " + query : null };
            foreach (KeyValuePair<string, JsonNode> e in answer)
                result.ResultDictionary[e.Key] = e.Value is JsonValue ? (string)e.Value : e.Value.ToJsonString();
            callback(result);
        }
    }
}
