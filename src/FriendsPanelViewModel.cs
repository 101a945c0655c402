/*
 * Supplies the friend panel's state: the friend's name and avatar, loading and icon flags, and the
 * remaining help count. Init switches to a new friend only when the user id changes. It then
 * starts an avatar loader whose Loaded flags are watched through Binder. A HelpFriendEvent for the
 * currently visited user refreshes the help count.
 */
using Assets.Scripts.Events;
using Guilds.Models.Services;
using Guilds.Models;
using UnityEngine;

public class FriendsPanelViewModel : ViewModelBase
{
    private FriendInfo _friendInfo;
    private DelayedLoadableUserWithTexture _userInfoWithTexture;

    public FriendsPanelViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
        var eventBus = Use<IEventDispatcher>();
        // Subscribed for this instance's lifetime, so help given in another part of the game
        // refreshes the count here.
        eventBus.Subscribe<HelpFriendEvent>(this, OnHelpFriend);
    }

    internal bool UserIconAvailable { get; private set; }

    internal bool IsLoading { get; private set; }

    internal bool StarsBackAvailable { get; private set; }

    internal Texture UserTexture
    {
        get
        {
            return _userInfoWithTexture != null ? _userInfoWithTexture.Texture : null;
        }
    }

    internal string NameText
    {
        get
        {
            // Falls back to the localized "player" text while no loader exists or the loaded name
            // is null or empty.
            return _userInfoWithTexture == null || string.IsNullOrEmpty(_userInfoWithTexture.User.UserName)
                ? Locale.Instance.GetString("player")
                : _userInfoWithTexture.User.UserName;
        }
    }

    internal bool IsAtFriend
    {
        get { return SocialManager.Instance.IsAtFriend; }
    }

    internal int AvailableHelpCount
    {
        // Read from the player's current friend info, not from the FriendInfo passed to Init.
        get { return Use<IDataCenter>().PlayerModel.CurrentFriendInfo.Help.GetSunAvailable(); }
    }

    public void Init(FriendInfo friendsInfo)
    {
        DebugLogs.D.Log("Social", "Init friend panel: " + friendsInfo.UserId);
        // Raised on every call, even for the same friend, so the name position is refreshed after
        // map changes.
        PropertyChanged(() => IsAtFriend);
        if (_friendInfo == null || _friendInfo.UserId != friendsInfo.UserId)
        {
            _friendInfo = friendsInfo;

            // Hides the icon and shows the spinner until the avatar loader reports that loading is
            // done.
            ShowAvatars(false, true);
            InitializeLoader(friendsInfo.UserId);

            DebugLogs.D.Log("Social", SocialManager.Instance.IsAtFriend
                                          ? "We in friend world. Sun remaining: " + AvailableHelpCount
                                          : "We NOT in friend world.");
            StarsBackAvailable = SocialManager.Instance.IsAtFriend;

            PropertyChanged(() => StarsBackAvailable);
            PropertyChanged(() => AvailableHelpCount);
        }
    }

    private void ShowAvatars(bool userIconAvailable, bool loading)
    {
        UserIconAvailable = userIconAvailable;
        IsLoading = loading;
        PropertyChanged(() => UserIconAvailable);
        PropertyChanged(() => IsLoading);
    }

    private void InitializeLoader(UserId hybridId)
    {
        if (_userInfoWithTexture != null)
        {
            // Drops the bindings to the previous loader so its callbacks no longer update this
            // panel.
            Binder.Release();
        }
        _userInfoWithTexture = Use<IInfoLoadingService>().GetUserWithAvatarFromCacheOrDownload(hybridId);

        Binder.BindProperty(_userInfoWithTexture, d => d.Loaded, OnAvatarLoaded);
        // Called once with the current value because a cached loader may already be loaded and
        // would not trigger the binding.
        OnAvatarLoaded(false, _userInfoWithTexture.Loaded);
        Binder.BindProperty(_userInfoWithTexture.User, u => u.Loaded, OnUserLoaded);
        OnUserLoaded(false, _userInfoWithTexture.User.Loaded);
    }

    private void OnUserLoaded(bool oldVal, bool newVal)
    {
        if (!newVal)
            return;
        PropertyChanged(() => NameText);
    }

    private void OnAvatarLoaded(bool oldVal, bool newVal)
    {
        if (!newVal)
            return;
        PropertyChanged(() => UserTexture);
        // Loading ends even when no texture arrives; in that case the placeholder icon stays
        // visible.
        ShowAvatars(_userInfoWithTexture.Texture != null, false);

    }

    public IServiceContainer serviceContainer
    {
        get { return _container; }
    }

    private void OnHelpFriend(HelpFriendEvent helpEvent)
    {
        // Events for any user other than the one currently visited are ignored.
        if (Locator.VisitUserHybridId != helpEvent.FriendId)
            return;

        PropertyChanged(() => AvailableHelpCount);
    }
}
