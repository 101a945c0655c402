// Stand-in for the Facebook Unity SDK's FB (SDK not available): no Facebook here; login answers for a local
// test user whose id and name come from SOCIAL_TEST_USER_ID / SOCIAL_TEST_USER_NAME.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        const string NotInitialized = "FB.Init() has not been called";
        const string NotLoggedIn = "The user is not logged in";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// Takes no callbacks and finishes at once, while the SDK's Init is asynchronous and
        /// reports completion through a callback.
        /// </summary>
        public static void Init()
        {
            IsInitialized = true;
            Debug.Log("FB: initialized (local stand-in, no Facebook)");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var result = new Result();
            if (!IsInitialized)
            {
                result.Error = NotInitialized;
            }
            else
            {
                // No Facebook login screen opens: once initialized, login always succeeds at once
                // for the test user, whatever permissions are asked, and the token is a random
                // local string.
                AccessToken.CurrentAccessToken = new AccessToken("local_" + Guid.NewGuid().ToString("N"), TestUser.Id);
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.RawResult = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    { "user_id", TestUser.Id },
                    { "access_token", result.AccessToken.TokenString },
                    { "granted_permissions", permissions != null ? new List<string>(permissions) : new List<string>() },
                });
                Debug.Log("FB: logged in as local test user " + TestUser.Id);
            }
            Answer(callback, result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Answers "me" with the test user and the friend lists with no one: no other user exists
        /// here. Other queries get an error.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var result = new Result();
            var path = (query ?? string.Empty).Split('?')[0].Trim('/');
            if (!IsInitialized)
            {
                result.Error = NotInitialized;
            }
            else if (!IsLoggedIn)
            {
                result.Error = NotLoggedIn;
            }
            else if (method == HttpMethod.GET && path == "me")
            {
                result.RawResult = JsonSerializer.Serialize(new Dictionary<string, string> { { "id", TestUser.Id }, { "name", TestUser.Name } });
            }
            else if (method == HttpMethod.GET && (path == "me/friends" || path == "me/invitable_friends"))
            {
                result.RawResult = "{\"data\":[]}";
            }
            else
            {
                result.Error = "Graph API query not available in the local stand-in: " + method + " " + query;
            }
            if (result.Error != null)
            {
                result.RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "error", new Dictionary<string, string> { { "message", result.Error } } } });
            }
            Answer(callback, result);
        }

        /// <summary>No dialog can open here, so the request dialog answers as closed by the user.</summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, Dialog("AppRequest"));
        }

        static Result Dialog(string name)
        {
            var result = new Result();
            if (!IsInitialized)
            {
                result.Error = NotInitialized;
                return result;
            }
            Debug.Log("FB: " + name + " dialog is not available in the local stand-in; answered as cancelled");
            result.Cancelled = true;
            result.RawResult = "{\"cancelled\":true}";
            return result;
        }

        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null)
            {
                callback(result);
            }
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Answer(callback, Dialog("AppInvite"));
            }

            /// <summary>Gives the logged-in user a fresh token; without a login there is nothing to refresh.</summary>
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                var result = new Result();
                if (!IsLoggedIn)
                {
                    result.Error = NotLoggedIn;
                }
                else
                {
                    // Refreshing only swaps in a new random token for the same user; this
                    // AccessToken keeps no expiry or granted permissions.
                    AccessToken.CurrentAccessToken = new AccessToken("local_" + Guid.NewGuid().ToString("N"), AccessToken.CurrentAccessToken.UserId);
                    result.AccessToken = AccessToken.CurrentAccessToken;
                    result.RawResult = JsonSerializer.Serialize(new Dictionary<string, string> { { "user_id", result.AccessToken.UserId }, { "access_token", result.AccessToken.TokenString } });
                }
                Answer(callback, result);
            }
        }
    }
}
