/*
 * Exposes the static Facebook SDK entry points through an instance interface, so callers can get
 * them from the service container instead of calling the SDK directly. Each method passes its
 * arguments on unchanged. The container hooks do nothing, and IsDisposed is always false.
 */
using Garsatia.Core.Config;
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class FacebookWrapper : IServiceBase, IFacebookWrapper
    {
        public bool IsDisposed { get { return false; } }
        /// <summary>
        /// Both flags read the SDK's live state on every access rather than caching it.
        /// </summary>
        public bool IsInitialized { get { return FB.IsInitialized; } }
        public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

        public void API(
            string query,
            HttpMethod method,
            FacebookDelegate<IGraphResult> callback = null,
            IDictionary<string, string> formData = null)
        {
            FB.API(query, method, callback, formData);
        }

        public void AppRequest(
            string message,
            IEnumerable<string> to = null,
            IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null,
            int? maxRecipients = null,
            string data = "",
            string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            FB.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, callback);
        }

        public void Init()
        {
            FB.Init();
        }

        public void LogInWithReadPermissions(
                IEnumerable<string> permissions = null,
                FacebookDelegate<ILoginResult> callback = null)
        {
            FB.LogInWithReadPermissions(permissions, callback);
        }

        public void LogOut()
        {
            FB.LogOut();
        }

        public void MobileAppInvite(
            Uri appLinkUrl,
            Uri previewImageUrl = null,
            FacebookDelegate<IAppInviteResult> callback = null)
        {
            FB.Mobile.AppInvite(appLinkUrl, previewImageUrl, callback);
        }

        /// <summary>
        /// Passes null as the callback, so the caller learns the outcome of the refresh only by
        /// reading IsLoggedIn afterwards.
        /// </summary>
        public void MobileRefreshCurrentAccessToken()
        {
            FB.Mobile.RefreshCurrentAccessToken(null);
        }

        /// <summary>
        /// Empty because the wrapper keeps no references to other services.
        /// </summary>
        public void OnContainerSet()
        {
        }

        public void SetContainer(IServiceContainer container)
        {
        }
    }
}
