/*
 * Handles native string callbacks for authentication, challenge results and a semicolon-separated
 * friends list. Each friend entry is cut apart with regular expressions into an id, a display name
 * and an optional picture path, and the results go into LoadedFriendsProfile objects. Those
 * objects are passed to OnFriendsLoaded. Disposal reports failure to any authentication listener
 * still set.
 */
using System;
using System.Linq;
using Guilds.Models;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.SocialPlatforms;

using Utils;

[CreateMonoObjectAttribute("GameCenterReceiver", dontDestroyOnLoad:true)]
public class GameCenterReceiver : ServiceBaseMonoBehaviour, IServiceBase, IGameCenterReceiver, ISocialReceiver
{
    private List<IUserProfile> mFriendsProfiles = new List<IUserProfile>();

    public Action<LoginData> OnLoginDataRecieved {
      get;
      set;
    }

    public Action<bool, bool> OnAuthenticatePlayerComplete
    {
        get;
        set;
    }

    public Action<List<IUserProfile>> OnFriendsLoaded
    {
        get;
        set;
    }

    public Action OnChallengeSentComplete
    {
        get;
        set;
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

    /// <summary>
    /// A listener still set at disposal gets a failed result, (false, false).
    /// </summary>
    protected override void OnDispose() {
        if(OnAuthenticatePlayerComplete != null)
        {
            OnAuthenticatePlayerComplete(false, false);
        }
        base.OnDispose();
    }

    public void InvokeFriendsLoaded(List<IUserProfile> _profiles)
    {
        if (OnFriendsLoaded != null)
        {
            OnFriendsLoaded(_profiles);
        }
    }

    public void OnAuthenticationComplete(string _result)
    {
        // Any value other than "0", including an empty string, counts as success. The second
        // callback argument here is always false.
        bool authResult = _result == "0" ? false : true;

        if (OnAuthenticatePlayerComplete != null)
        {
            OnAuthenticatePlayerComplete(authResult, false);
        }
    }
    
    public void OnChallengeSent(string _playerName)
    {
        string text = string.Empty;
        string okButton = Locale.Instance.GetString("ok_button");
        // A NativeDialogManager must be present in the scene. The dialog text replaces the
        // "#_userName" placeholder with the player name, and an empty name shows the failure text
        // instead.
        NativeDialogManager nativeDialogManager = (NativeDialogManager)FindObjectOfType(typeof(NativeDialogManager));

        if (!string.IsNullOrEmpty(_playerName))
        {
            text = Locale.Instance.GetString("challenge_was_sent").Replace("#_userName", _playerName);
        }
        else
        {
            text = Locale.Instance.GetString("challenge_sent_failed");
        }

        nativeDialogManager.ActionListener.ShowOkDialog(string.Empty, text, okButton, (bool _result) => { });
    }

    public void OnFriendsReceived(string _stringImplementationOfFriendsArray)
    {        
        // The list is cleared first, so each received string replaces the previous friends.
        mFriendsProfiles.Clear();
        ParseFriends(_stringImplementationOfFriendsArray);
    }

    public void ParseFriends(string _text)
    {
        // The patterns are greedy. For example, "G:123 alias" gives the id match "G:123 a", and
        // dropping the last two characters leaves "G:123". A picture match such as "\"/p.png\" "
        // loses its leading quote and its last two characters, which leaves /p.png.
        Regex regexId = new Regex(@"G:.*\ a");
        Regex regexName = new Regex(@"alias:.*\""");
        Regex regexPictureUrl = new Regex(@"""/.*"" ");

        string[] friendsArray = _text.Split(';');

        foreach (var element in friendsArray)
        {
            string id = regexId.Match(element).Value;
            string name = regexName.Match(element).Value;
            string pictureUrl = regexPictureUrl.Match(element).Value;

            // Entries without both an id and a name are skipped silently rather than rejected.
            if (id != string.Empty && name != string.Empty)
            {
                id = id.Substring(0, id.Length - 2);
                // Strips the six-character "alias:" prefix and then the final matched character.
                name = name.Substring(6);
                name = name.Substring(0, name.Length - 1);
                // Names that contain a literal \U escape are passed to
                // SocialFriendNameValidator.EncodeFromUTF32.
                if (name.Contains(@"\U"))
                {
                    name = SocialFriendNameValidator.EncodeFromUTF32(name);
                }

                if (pictureUrl != string.Empty)
                {
                    pictureUrl = pictureUrl.Substring(1);
                    pictureUrl = pictureUrl.Substring(0, pictureUrl.Length - 2);
                } 
                else
                {
                    pictureUrl = string.Empty;
                }

                var profile = new LoadedFriendsProfile(new SocialLinkId(id, SocialNetwork.GC), name, pictureUrl, false);
                mFriendsProfiles.Add(profile);
            }
        }

        // Listeners are called once with the whole list, even if no entry matched.
        InvokeFriendsLoaded(mFriendsProfiles);
    }
}
