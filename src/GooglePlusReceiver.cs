/*
 * A lazily created singleton that lasts across scene loads. It turns a friends JSON object into
 * profiles for OnFriendsLoaded and keeps invite listeners per friend id. Each listener runs once,
 * when the invite completes or fails, and is then removed.
 */
using System;
using System.Collections.Generic;
using Guilds.Models;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using Utils;

public class GooglePlusReceiver : MonoBehaviour {
  private static GooglePlusReceiver mGooglePlusReceiver;
  private List<IUserProfile> mFriendsProfiles = new List<IUserProfile>();
  private Dictionary<string, Action> mListeners = new Dictionary<string, Action>();

  public Action<List<IUserProfile>> OnFriendsLoaded { get; set; }

  public static GooglePlusReceiver Instance {
    get {
      // The first access creates the host GameObject, and DontDestroyOnLoad keeps it through scene
      // changes.
      if (mGooglePlusReceiver == null) {
        mGooglePlusReceiver = new GameObject("GooglePlusReceiver").AddComponent<GooglePlusReceiver>();
        DontDestroyOnLoad(mGooglePlusReceiver.gameObject);        
      }
      return mGooglePlusReceiver;
    }
  }

  /// <summary>
  /// A null or empty id counts as already invited. Any other id counts only while its listener is
  /// still pending.
  /// </summary>
  public bool Invited(string _id) {
    if (string.IsNullOrEmpty(_id)) {
      return true;
    }
    return mListeners.ContainsKey(_id);
  }

  public void AddInviteListener(string _id, Action _listener) {
    if (mListeners.ContainsKey(_id)) {
      // Delegates are combined, so every listener added for the same id runs.
      mListeners[_id] += _listener;
    }
    else {
      mListeners[_id] = _listener;
    }
  }

  public void InvokeFriendsLoaded(List<IUserProfile> _profiles) {
    if (OnFriendsLoaded != null) {
      OnFriendsLoaded(_profiles);
    }
  }

  public void OnFriendsReceived(string _stringImplementationOfFriendsArray) {
    DebugLogs.D.Log("Common", "OnFriendsReceived " + _stringImplementationOfFriendsArray);
    mFriendsProfiles.Clear();
    ParseFriends(_stringImplementationOfFriendsArray);
  }

  /// <summary>
  /// On error, listeners receive an empty list.
  /// </summary>
  public void OnFriendsReceivedError() {
    mFriendsProfiles.Clear();
    InvokeFriendsLoaded(mFriendsProfiles);
  }

  /// <summary>
  /// Errors and completions are handled the same way: the listener runs and is then removed, so a
  /// repeated callback for the same id does nothing.
  /// </summary>
  public void onInviteFriendError(string _id) {
    if (mListeners.ContainsKey(_id)) {
      mListeners[_id]();
      mListeners.Remove(_id);
    }    
  }
  public void onInviteFriendComplete(string _id) {
    if (mListeners.ContainsKey(_id)) {
      mListeners[_id]();
      mListeners.Remove(_id);
    }
  }

  public class FriendJson {    
    public string id;    
    public string first_name;
    public string last_name;
    public string url;
    public bool is_silhouette;
  }

  public void ParseFriends(string _inputString) {
    try {
      Dictionary<string, FriendJson> friends = new Dictionary<string, FriendJson>();
      // Expects a JSON object whose values are friend records and whose keys are ignored. The name
      // is first_name followed directly by last_name, so "Ann" and "Lee" become "AnnLee". Parse
      // failures are swallowed, and listeners still get whatever was added.
      friends = JsonUtils.Deserialize<Dictionary<string, FriendJson>>(_inputString);
      foreach (KeyValuePair<string, FriendJson> avatarInfo in friends) {
        var profile = new LoadedFriendsProfile(new SocialLinkId(avatarInfo.Value.id, SocialNetwork.GGS), string.Format("{0}{1}", avatarInfo.Value.first_name, avatarInfo.Value.last_name), string.Empty, false);        
        mFriendsProfiles.Add(profile);
      }      
    }
    catch (Exception) {
    }

    InvokeFriendsLoaded(mFriendsProfiles);
  }  
}
