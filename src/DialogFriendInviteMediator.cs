/*
 * Shows a throbber, collects the friend ids whose invite cooldown has not run out, and asks the
 * Facebook provider for friends, passing those ids along. When the friends arrive, the social
 * user's friends are matched to the loaded profiles by photo URL, friends already playing are
 * skipped, and the rest go into the selection list. Sending invites the selected users, or a
 * random pick, through the Facebook local user. The dialog closes when the invite callback
 * returns, and also when there is no one to send to.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Garsatia.Gui;
using Facebook.Unity;
using Garsatia.Core.Config;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Mediator for Friend Invite Dialog view
/// <see cref="FriendSelectionElementMediator"/>
/// <see cref="FriendSelectionMediator"/>
/// </summary>
[PlatformSpecificView(RunPlatform.Web, typeof(DialogFriendInviteMediator), "DialogFriendInvite")]
public class DialogFriendInviteMediator : ViewBaseForViewModel<DialogFriendInviteViewModel>
{
    private const string HelpDescriptionLocale = "invite_helper_dialog_text_canvas";
    private const string HelpTitleLocale = "friend_invite_title";

    [SerializeField]
    public UIButton closeButton;
    [SerializeField]
    public UIButton helpButton;
    [SerializeField]
    public ThrobberMediator throbber;
    public FriendSelectionMediator friendSelection;
    public UILabel inviteLabel;
    public UILabel inviteNumberLabel;

    public override void OnCreate()
    {
        base.OnCreate();

        NGUITools.SetActive(throbber.gameObject, true);
        NGUITools.SetActive(inviteLabel.gameObject, false);

        Events.Map(closeButton.onClick, OnCloseButtonClick);
        Events.Map(sendButton.onClick, OnSendButtonClick);
        Events.Map(helpButton.onClick, OnHelpClick);

        // Keeps only the entries whose remaining time is positive, and takes the last
        // ':'-separated segment of each key, so a key like "a:42" gives "42".
        string[] invitedFriendIds = Locator.Player.FriendInviteDates
                                           .Where(a => UserInfo.TimeRamaindFrom(Locator.Def.CommonDef, a.Value) > 0L)
                                           .Select(b => b.Key.Split(':').Last())
                                           .ToArray();
        // The button stays disabled until FillFriendsInfo has run, so no one can press Send before
        // the list exists.
        sendButton.isEnabled = false;
        IFrameFacebookProvider.Instance.GetFriends(OnFriendsLoaded, invitedFriendIds.ToArray());
    }

    private void OnFriendsLoaded(List<IUserProfile> userProfiles)
    {
        // The friend request is asynchronous and the dialog may already be closed, so the callback
        // returns before it touches any widget.
        if (IsDisposed)
        {
            return;
        }

        NGUITools.SetActive(throbber.gameObject, false);
        FillFriendsInfo(userProfiles);
    }

    private void FillFriendsInfo(List<IUserProfile> userProfiles)
    {
        List<FriendSelectionElementMediator.ItemData> itemsData = new List<FriendSelectionElementMediator.ItemData>();
        bool hasFriends = false;
        int alreadyInvitedCounter = 0;

        // Each item is added unselected, and only for a friend who has a matching loaded profile
        // and is not already playing the game.
        foreach (UserInfo user in _container.Use<ISocialUser>().Friends.Values)
        {
            LoadedFriendsProfile profile = userProfiles.FirstOrDefault(a => Match(a, user)) as LoadedFriendsProfile;

            if (profile == null)
            {
                continue;
            }

            if (profile.IsPlayingGame)
            {
                continue;
            }

            FriendSelectionElementMediator.DisabledType disabled = null;
            
            hasFriends = true;
            itemsData.Add(new FriendSelectionElementMediator.ItemData { selected = false, disabled = disabled, user = user});
        }

        // True when no friend qualified. The label then shows one of two texts, picked by whether
        // the social user has any friends at all.
        bool hasAnyUserToInvite = itemsData.Count == 0;
        NGUITools.SetActive(inviteLabel.gameObject, hasAnyUserToInvite);
        if(hasAnyUserToInvite)
        {
            inviteLabel.text = Locale.Instance.GetString(_container.Use<ISocialUser>().Friends.Values.Count == 0
                                                                 ? "invite_friends_in_facebook"
                                                                 : "invite_more_friends_in_facebook");
        }
        // Formats the counter text with the invited count and the number of invitable friends.
        inviteNumberLabel.text = Locale.Instance.GetString("friends_to_invite", alreadyInvitedCounter, itemsData.Count);

        friendSelection.Init(itemsData);
        // Subscribes to selection changes, then calls the handler once so the send label is right
        // from the start.
        friendSelection.OnSelectionChanged += OnFriendSelectionChanged;
        OnFriendSelectionChanged();
        sendButton.isEnabled = hasFriends && itemsData.Count > 0;
    }

    /// <summary>
    /// Profiles that are not LoadedFriendsProfile never match. Otherwise a friend matches when the
    /// photo URLs are equal.
    /// </summary>
    private bool Match(IUserProfile userProfile, UserInfo user)
    {
        LoadedFriendsProfile loadedProfile = userProfile as LoadedFriendsProfile;

        if (loadedProfile == null)
        {
            return false;
        }

        return user.PhotoUrl == loadedProfile.PhotoUrl;
    }

    public void OnHelpClick()
    {
        GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init(HelpDescriptionLocale, HelpTitleLocale);
    }

    /// <summary>
    /// The label reads "send" when at least one friend is selected, and "send all" otherwise.
    /// </summary>
    private void OnFriendSelectionChanged()
    {
        sendButtonLabel.text = Locale.Instance.GetString(friendSelection.HasSelectedFriends
                                                             ? "friend_invite_send"
                                                             : "friend_invite_send_all");
    }
    public UIButton sendButton;
    public UILabel sendButtonLabel;

    private void OnSendButtonClick()
    {
        List<UserInfo> selectedFriends = friendSelection.GetSelectedOrRandomUsers();

        // When there is no one to invite, the dialog just closes; otherwise the users' social link
        // ids go to InviteFriends.
        if (selectedFriends.Count == 0)
        {
            GuiManager.I.Dialog.CloseDialog(this);
            return;
        }
        ((LocalUserFB) _container.Use<ISocialUser>()).InviteFriends(selectedFriends.Select(user => user.SocialLinkId).ToArray(), OnFriendInviteCallback);
    }

    /// <summary>
    /// The returned ids are not used; the dialog only closes, and only if it is still alive.
    /// </summary>
    private void OnFriendInviteCallback(string[] _friendIds)
    {
        if (IsDisposed)
        {
            return;
        }

        GuiManager.I.Dialog.CloseDialog(this);
    }

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    private void OnCloseButtonClick()
    {
        GuiManager.I.Dialog.CloseDialog(this);
    }
}
