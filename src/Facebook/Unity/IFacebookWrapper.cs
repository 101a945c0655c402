/*
 * Declares a service contract over the Facebook SDK: initialization and login state,
 * read-permission login, Graph API calls, logout, app requests, app invites and access-token
 * refresh, each reporting results through an optional FacebookDelegate callback.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

namespace Facebook.Unity
{
	public interface IFacebookWrapper : global::IServiceBase {
		bool	IsInitialized	{ get; }
		bool	IsLoggedIn		{ get; }

		void Init();
		void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null);
		void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null);
		void LogOut();
		/// <summary>
		/// Only the message is required; data and title default to empty strings rather than null.
		/// </summary>
		void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null);
		void MobileAppInvite(System.Uri appLinkUrl, System.Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null);
		void MobileRefreshCurrentAccessToken();
	}
}
