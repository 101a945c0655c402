/*
 * Turns string callbacks for authentication results, friend lists and invites into typed data, and
 * passes that data to the Action properties that callers set. Authentication JSON is first reduced
 * to a dictionary with a fixed set of keys. OnFacebookAuthenticationComplete then raises the login
 * data and the completion callback, and clears that callback after one use. Friend JSON becomes
 * LoadedFriendsProfile entries in the shared mFriendsProfiles list. Both friend handlers add to
 * that list without clearing it, so ClearFriendsProfiles must run between loads, or one load's
 * listeners also get the other load's profiles.
 */
using System;
using System.Collections.Generic;
using Guilds.Models;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using Utils;

[CreateMonoObjectAttribute("FacebookReceiver", dontDestroyOnLoad: true)]
public class FacebookReceiver : ServiceBaseMonoBehaviour, IServiceBase, ISocialReceiver, IFacebookReceiver {
  private static FacebookReceiver mFacebookReceiver;
  private List<IUserProfile> mFriendsProfiles = new List<IUserProfile>();
  private WWW mPhotoLoader;

  public Action<string> InviteSuccessful {get;set;}


  public Action<LoginData> OnLoginDataRecieved {
    get;
    set;
  }

  public Action<bool, bool> OnAuthenticatePlayerComplete {
    get;
    set;
  }

  public Action<List<IUserProfile>> OnFriendsLoaded {
    get;
    set;
  }

  public Action<List<IUserProfile>> OnInvitableFriendsLoaded {
    get;
    set;
  }

  public void InvokeFriendsLoaded(List<IUserProfile> profiles) {
    if (OnFriendsLoaded != null) {
      OnFriendsLoaded(profiles);
    }    
  }

  public void InvokeInvitableFriendsLoaded(List<IUserProfile> profiles) {
    if (OnInvitableFriendsLoaded != null) {
      OnInvitableFriendsLoaded(profiles);
    }    
  }

  public Action<CurrencyVO> OnCurrencyLoaded
  {
    get;
    set;
  }

  public Action<string> OnPurchaseCallback
  {
    get;
    set;
  }

  public void OnFriendsReceived(string _stringImplementationOfFriendsArray) {    
    ParseFriends(_stringImplementationOfFriendsArray);
    InvokeFriendsLoaded(mFriendsProfiles);
  }
  
  public void OnInvitableFriendsReceived(string _stringImplementationOfFriendsArray) { 
    ParseFriends(_stringImplementationOfFriendsArray);
    InvokeInvitableFriendsLoaded(mFriendsProfiles);
  }  
  
  public void ClearFriendsProfiles() {
    mFriendsProfiles.Clear();
  }
  
  public void OnAuthenticationComplete(string resultJSON) {
    DebugLogs.D.Log("Social", "FacebookReceiver.OnAuthenticationComplete");
    Dictionary<string, string> result = ParseAuthenticationResult(resultJSON);    
    DebugLogs.D.Log("Social", "FacebookReceiver.ParseAuthenticationResult after");

    // ParseAuthenticationResult always returns all six keys, so these lookups cannot throw. A flag
    // is true only for the exact string "1", so a missing or empty value counts as false.
    bool success = result["authResult"] == "1";
    bool permissionChanged = result["permissionChanged"] == "1";
    bool isNewPermissionRequest = result["requestType"] == "new_read_permissions";
    string id = string.Empty;
    string name = string.Empty;
    string accessToken = string.Empty;
    // The identity fields are copied only for a successful sign-in that is not a permission
    // request and that has a listener. In every other case they stay empty strings.
    if (success && isNewPermissionRequest == false && OnLoginDataRecieved != null) {
      id = result["id"];
      name = result["name"];
      accessToken = result["accessToken"];
    }
    OnFacebookAuthenticationComplete(id, name, accessToken, success, permissionChanged, isNewPermissionRequest);
  }

  public void OnFacebookAuthenticationComplete(string id, string userName, string accessToken, bool success, bool permissionChanged, bool isNewPermissionRequest) {
    DebugLogs.D.Log("Social", "OnLoginDataReceived");
    // Raised on any success, including permission requests. In that case UserID, UserName and
    // AccessToken are the empty strings left from the caller.
    if (success && OnLoginDataRecieved != null) {
      LoginData loginData = new LoginData() { UserID = id, UserName = userName, AccessToken = accessToken };
      OnLoginDataRecieved(loginData);
    }
    DebugLogs.D.Log("Social", "OnAuthenticatePlayerComplete is not null: " + (OnAuthenticatePlayerComplete != null));
    if (OnAuthenticatePlayerComplete != null) {      
      DebugLogs.D.Log("Social", "OnAuthenticatePlayerComplete, authValue=" + success + ", isNewPermissionRequest=" + isNewPermissionRequest + ", isPermissionChanged=" + permissionChanged);
      // The second argument is true only for a new read-permission request whose permissions
      // actually changed.
      OnAuthenticatePlayerComplete(success, isNewPermissionRequest && permissionChanged);      
      // Cleared after firing, so each registered callback runs at most once and must be set again
      // before the next authentication.
      OnAuthenticatePlayerComplete = null;    
    }
  }
  
  public void OnInviteSuccessful(string _id) {
    if (InviteSuccessful != null) {
      InviteSuccessful(_id);
    }
    // The invite event is logged whether or not an InviteSuccessful listener is set.
    UserEventLog.LogEvent(UserEventType.invite, null, SocialNetwork.FB.ToString());
  }
  
  /// <summary>
  /// Maps the snake_case JSON keys to the camelCase keys read above, using an empty string for any
  /// missing key. Null or empty input returns defaults with "0" for both flags, which reads as a
  /// failed, unchanged authentication.
  /// </summary>
  private Dictionary<string, string> ParseAuthenticationResult(string authResultJSON) {
    if (string.IsNullOrEmpty(authResultJSON)) {
      return new Dictionary<string, string>() {
        { "id", string.Empty },
        { "name", string.Empty },
        { "authResult", "0" },
        { "accessToken", string.Empty },
        {"requestType", string.Empty},
        {"permissionChanged", "0"}
      };
    }
    
    Dictionary<string, string> authResultFromJSON = JsonUtils.Deserialize<Dictionary<string, string>>(authResultJSON);
        
    string authResult = authResultFromJSON.ContainsKey("auth_result") ? authResultFromJSON["auth_result"] : string.Empty;
    string id = authResultFromJSON.ContainsKey("id") ? authResultFromJSON["id"] : string.Empty;
    string name = authResultFromJSON.ContainsKey("name") ? authResultFromJSON["name"] : string.Empty;
    string accessToken = authResultFromJSON.ContainsKey("access_token") ? authResultFromJSON["access_token"] : string.Empty;
    string requestType = authResultFromJSON.ContainsKey("request_type") ? authResultFromJSON["request_type"] : string.Empty;
    string isPermissionChanged = authResultFromJSON.ContainsKey("permission_changed") ? authResultFromJSON["permission_changed"] : string.Empty;
    // Only the presence of the access token is logged, not its value.
    DebugLogs.D.Log("Social", "FacebookReceiver.ParseAuthenticationResult, authResult=" + authResult + ", id=" + id + ", name=" + name + ", hasAccessToken=" + !string.IsNullOrEmpty(accessToken) + ", requestType=" + requestType + ", permissionChanged=" + isPermissionChanged);
    
    return new Dictionary<string, string>()
    {
      { "id", id },  
      { "name", name },  
      { "authResult", authResult },
      { "accessToken", accessToken },
      { "requestType", requestType },
      { "permissionChanged", isPermissionChanged }
    };
  }

  public class FriendData {
    public List<FriendJson> data;
  }

  public class FriendJson {
    public string id;
    public string first_name;
    public string last_name;
    public string name;
    public string url;
    public bool is_silhouette;
    public FriendPictureJson picture;

    /// <summary>
    /// Prefers the nested picture.data.url and falls back to the top-level url when picture or its
    /// data is absent.
    /// </summary>
    public string Url {
      get {
        if (picture != null && picture.data != null) {
          return picture.data.url;
        }
        return url;
      }
    }

    /// <summary>
    /// Uses the same fallback order as Url, so the flag always describes the URL that is returned.
    /// </summary>
    public bool IsSilhouette {
      get {
        if (picture != null && picture.data != null) {
          return picture.data.is_silhouette;
        }
        return is_silhouette;
      }
    }
  }

  public class FriendPictureJson {
    public FriendPictureDataJson data;
  }

  public class FriendPictureDataJson{
    public string url;    
    public bool is_silhouette;
  }
  
  /// <summary>
  /// Any exception, including a null data list, is caught and logged. Profiles added before the
  /// failure stay in the list, and both callers still invoke their listeners.
  /// </summary>
  public void ParseFriends(string inputString) {    
    try {
      List<FriendJson> friends = new List<FriendJson>();
      FriendData friendData = JsonUtils.Deserialize<FriendData>(inputString);
      friends = friendData.data;
     
      foreach (var avatarInfo in friends) {
        // The name falls back to "first last" when name is empty, and the picture URL is empty for
        // silhouette pictures.
        var profile = new LoadedFriendsProfile(
          new SocialLinkId(avatarInfo.id, SocialNetwork.FB), 
          !string.IsNullOrEmpty(avatarInfo.name)  ? avatarInfo.name : string.Format("{0} {1}", avatarInfo.first_name, avatarInfo.last_name), 
          avatarInfo.IsSilhouette ? string.Empty : avatarInfo.Url,
          false
        );        
        mFriendsProfiles.Add(profile);
      }
    }
    catch (Exception e) {
      DebugLogs.D.Log("Social", "ParseFriends, value=" + inputString + ", Exception=" + e.Message);
    }
  }
}
