/*
 * Shows a searchable vertical carousel of social friends, with an optional invite-all entry and
 * gift or wish modes. On the first Resume, Init asks SocialManager for friends.
 * FriendsReceivedHandler then builds the FriendVO list, rebuilds the carousel through ApplySearch
 * and lets SwitchFriendsContent choose between the list and the no-friends panel. Each item
 * mediator made in CreateElementMediator routes its events back to handlers here. Drag start stops
 * avatar loading, and drag end reloads avatars for the items then visible.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using Garsatia.Core.Config;
using Garsatia.SocialManagement;

public class FriendListTabContent : TabContent<FriendVO>
{
    /// <summary>
    /// Holds the full, unfiltered list. ApplySearch filters it into the carousel without changing
    /// it.
    /// </summary>
    protected List<FriendVO> mFriends = new List<FriendVO>();
    /// <summary>
    /// Mediators for the current carousel. The list is replaced on each rebuild, filled by
    /// CreateElementMediator and walked by UpdateItems.
    /// </summary>
    private List<FriendItemMediator> mTabItems = new List<FriendItemMediator>();
    /// <summary>
    /// When true, an empty search puts an InviteAll entry at the top of the carousel.
    /// </summary>
    public bool IncludeInviteAll = true;

    public UIWidget mClipping;
    [SerializeField] private NoFriendsContentMediator NoFriendsContent;
    [SerializeField] private UILabel NoRequestsLabel;
    protected CarouselAvatarController _avatarController = new CarouselAvatarController();

    /// <summary>
    /// Gift mode is checked before wish mode in FriendsReceivedHandler, so gift mode wins if both
    /// are set. Wish mode also bypasses the FriendsAreAvailable checks elsewhere.
    /// </summary>
    public bool ForceFriendsToGiftMode = false;
    public bool ForceFriendsToWishMode = false;

    private bool _isInited;

    /// <summary>
    /// Starts as a no-op delegate, so SelectGiftHandler can invoke it without a null check.
    /// </summary>
    public Action<FriendVO> SendGiftToFriend = friend => { };

    public bool IsInited
    {
        get
        {
            return _isInited;
        }
        protected set
        {
            _isInited = value;
        }
    }

    public override void OnCreate()
    {
        base.OnCreate();
        // The list stays hidden until SwitchFriendsContent decides friends are available.
        NGUITools.SetActive(mDraggablePanel.gameObject, false);
    }

    private void SendGiftHandler(FriendVO friend)
    {
        // After a gift is sent, every visible friend-type item refreshes its user info, not only
        // the receiver.
        GetVisibleAvatars().ForEach(a =>
        {
            a.UpdateUserInfo();
        });
    }

    private void GiftSendedByWishHandler(FriendVO friend) 
    {
        Locator.Player.UpdateSentGifts();
    }

    private void InviteAllHandler(FriendVO friend)
    {
        // With friends available, the social layer's invite flow opens for all friends. Otherwise
        // a dialog explains how to connect first.
        if (_container.Use<ISocialUser>().FriendsAreAvailable)
        {
            _container.Use<ISocialUser>().InviteFriends(null);
        }
        else
        {
            var messageShare = Locale.Instance.GetString("invite_friends_hint");
            ShowConnectSocialDialog(messageShare);
        }
    }

    public void InviteAll()
    {
        // Gives outside callers the same path as the InviteAll carousel entry.
        InviteAllHandler(null);
    }

    private void SelectGiftHandler(FriendVO targetFriend)
    {
        SendGiftToFriend(targetFriend);
    }

    private void ShowConnectSocialDialog(string textMeassage)
    {        
        string messageHeader = Locale.Instance.GetString("facebook_connect");
        string messageConnectSocial = Locale.Instance.GetString("facebook_connect");
        string messageClose = Locale.Instance.GetString("close");
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitYesNo(messageHeader, textMeassage, messageConnectSocial, messageClose);

        // Only a confirming answer acts, by opening the Game Center players page. Closing the
        // dialog does nothing.
        dialog.OnConfirm += (result) =>
        {
            if (result)
            {
                _container.Use<Garsatia.SocialManagement.ISocialReportManager>().OpenGameCenterPlayersPage();
            }
        };
    }

    private void InviteRandomIslandHandler(FriendVO friend)
    {
        string messageConflict = Locale.Instance.GetString("conflict_text");
        string messageTime = Locale.Instance.GetString("feature_will_be_available_in_next_update");

        GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(messageConflict, messageTime, "close");
    }

    private void VisitFriendHandler(FriendVO friend)
    {
        ViewModel.VisitFriendHandler(friend.UserInfo.UserId);
    }

    private void Init()
    {
        // GetFriends answers through FriendsReceivedHandler. Sent gifts are refreshed first so
        // item gift icons use current data.
        mFriends = new List<FriendVO>();

        Locator.Player.UpdateSentGifts();

        SocialManager.Instance.GetFriends(FriendsReceivedHandler);
    }

    private void FriendsReceivedHandler()
    {
        // The friends callback can arrive after the tab is disposed. In that case nothing is
        // built.
        if (IsDisposed)
        {
            return;
        }

        var playingFriends = new List<UserInfo>(_container.Use<ISocialUser>().Friends.Values.Where((info) =>
        {
            return info.IsPlayingGame;
        }));

        var notPlayingFriends = new List<UserInfo>(_container.Use<ISocialUser>().Friends.Values.Where((info) =>
        {
            return !info.IsPlayingGame;
        }));

        // Non-playing friends are sorted by name with string.CompareTo. Playing friends are sorted
        // by level, descending through negation, so levels 12, 30, 7 become 30, 12, 7. Playing
        // friends then come first.
        notPlayingFriends.Sort((first, second) => first.UserName.CompareTo(second.UserName));
        playingFriends.Sort((first, second) => -first.Level.CompareTo(second.Level));

        var userInfoList = new List<UserInfo>();
        userInfoList.AddRange(playingFriends);
        userInfoList.AddRange(notPlayingFriends);

        FriendType friendMode = FriendType.Friend;
        if (ForceFriendsToGiftMode)
        {
            friendMode = FriendType.SendGift;

        }
        else
            if (ForceFriendsToWishMode)
        {
            friendMode = FriendType.WishGift;

            List<UserInfo> wishInfos = new List<UserInfo>();
            // Wish mode replaces the list with one entry per FriendInfo whose incoming wish is
            // active. It uses the matching social friend by UserId when one exists. Otherwise it
            // uses a placeholder with no network, an empty photo, a localized name and level -1,
            // which FriendSNWidget uses to hide the level.
            foreach (var hybridId in Locator.Player.FriendInfos.Keys)
            {
                FriendInfo friendInfo = Locator.Player.FriendInfos[hybridId];
                if (friendInfo.IncomingWishActive())
                {
                    UserInfo ui = new UserInfo();
                    var sOfrined = _container.Use<ISocialUser>().Friends.Values.FirstOrDefault(info => info.UserId == hybridId);

                    if (sOfrined != null)
                    {
                        ui = sOfrined;
                    }
                    else
                    {
                        ui.UserId = hybridId;
                        ui.SocialNetwork = SocialNetwork.NONE;
                        ui.PhotoUrl = string.Empty;
                        ui.Level = -1;
                        ui.UserName = Locale.Instance.GetString("player");
                    }
                    wishInfos.Add(ui);
                }
            }

            userInfoList = wishInfos;
        }


        // Clear and refill keeps the same list instance. Each UserInfo becomes a FriendVO through
        // the view model, stamped with the chosen mode.
        mFriends.Clear();
        userInfoList.ForEach(info => mFriends.Add(ViewModel.CreatePlayerInfo(info, friendMode)));

        // Passing false makes the first build use an empty search rather than a remembered
        // pattern.
        InitFriendsContent(false);
        PlayerPreferences.HaveFriendsInGame = true;
        InvokeQuestFakeCommand();

        // Must be set before SwitchFriendsContent, which returns early while the tab is not
        // inited.
        IsInited = true;
        SwitchFriendsContent();
    }

    private void InvokeQuestFakeCommand()
    {
        SharedLogicCommands.GotPlayingFriendsCount(SocialManager.Instance.PlayingFriendsCount);
    }

    protected virtual void InitFriendsContent(bool resumed)
    {
        // Without available friends and outside wish mode, no list is built and the no-requests
        // label is hidden. Otherwise the list is rebuilt with the last pattern on resume, or an
        // empty one at first. The label then shows only when mFriends is empty, since the
        // invite-all entry is not counted.
        if (!_container.Use<ISocialUser>().FriendsAreAvailable && !ForceFriendsToWishMode)
        {
            if (NoRequestsLabel != null)
            {
                NGUITools.SetActive(NoRequestsLabel.gameObject, false);
            }
        }
        else
        {
            ApplySearch(resumed ? LastSearchPattern : string.Empty);

            if (NoRequestsLabel != null)
            {
                NGUITools.SetActive(NoRequestsLabel.gameObject, mFriends.Count == 0);
            }
        }
    }

    public override void Resume()
    {
        // The first Resume starts the asynchronous load. Until FriendsReceivedHandler sets
        // IsInited, the SwitchFriendsContent call below returns at once.
        if (!IsInited)
        {
            Init();
        }
        else
        {
            InitFriendsContent(true);
        }

        SwitchFriendsContent();
        UpdateItems();
    }

    private void SwitchFriendsContent()
    {
        if (!IsInited)
        {
            return;
        }

        // Nothing is switched while friends are still loading, which avoids showing the no-friends
        // panel too early.
        if (_container.Use<ISocialUser>().FriendsAreLoading)
        {
            return;
        }

        // Wish mode counts as having friends, so its list shows even without a social connection.
        var friendsAvailable = _container.Use<ISocialUser>().FriendsAreAvailable || ForceFriendsToWishMode;

        if (NoFriendsContent != null)
        {
            NGUITools.SetActive(NoFriendsContent.gameObject, !friendsAvailable);

            if (!friendsAvailable)
            {
                // The no-friends panel is initialized only when it is shown, using the first-time
                // reward flags for Game Center and Facebook.
                NoFriendsContent.Init(ViewModel.HasFirstTimeGameCenterReward, ViewModel.HasFirstTimeFacebookReward);
            }
        }

        NGUITools.SetActive(mDraggablePanel.gameObject, friendsAvailable);

        if (IsInited)
        {
            NotifyInitComplete();
        }
    }

    private bool IsAuthorizedForGetFriends()
    {
        // Either login counts, except on the Amazon platform, where only a Facebook login does.
        var facebookLogined = _container.Use<ISocialUser>().AuthenticatedInFacebook ||
                             _container.Use<ISocialUser>().AuthenticatedInGameCenter;

        if (_container.Use<IConfig>().PlatformId == RunPlatform.Amazon)
            facebookLogined = _container.Use<ISocialUser>().AuthenticatedInFacebook;

        return facebookLogined;
    }

    private void UpdateItems()
    {
        for (int i = 0; i < mTabItems.Count; ++i)
        {
            FriendItemMediator tabItem = mTabItems[i];
            tabItem.UpdateItem();
        }
    }

    public override void ApplySearch(string searchText)
    {
        // this line to skip activation ItemWindow on loading friedn list. it means -> active only if friend is in game.
        if (!_container.Use<ISocialUser>().FriendsAreAvailable && !ForceFriendsToWishMode) return;

        // The same pattern after init only refreshes existing items. The carousel is not rebuilt,
        // so scroll position is kept.
        if (LastSearchPattern == searchText && IsInited)
        {
            UpdateItems();
            return;
        }

        // Hidden during the rebuild. SwitchFriendsContent at the end shows it again when friends
        // are available.
        NGUITools.SetActive(mDraggablePanel.gameObject, false);

        // Keeps entries whose user name contains the search text. On Android a GGS friend must
        // also be playing the game, while friends from other networks pass on the name check
        // alone.
        var filtered = mFriends.FindAll(_friend =>
        {
            var userInfo = _friend.UserInfo;
            var filteredText = userInfo != null && ContainsText(userInfo.UserName, searchText);

            if(_container.Use<IConfig>().PlatformId != RunPlatform.Android)
                return filteredText;

            DebugLogs.D.Log("Freind filter",string.Format("Id = {0}, is Playing = {1}, socialType = {2}",userInfo.SocialLinkId,userInfo.IsPlayingGame,userInfo.SocialNetwork));

            return ((userInfo.SocialNetwork == SocialNetwork.GGS && userInfo.IsPlayingGame)
                 || (userInfo.SocialNetwork != SocialNetwork.GGS))
                   && filteredText;
        });

        if (searchText.Length == 0 && IncludeInviteAll)
        {
            // The InviteAll placeholder carries no UserInfo and is added only for an empty search,
            // always at index 0.
            filtered.Insert(0, new FriendVO { Type = FriendType.InviteAll });
        }

        // The list must be replaced before CreateCarousel, because CreateElementMediator adds each
        // new mediator to it.
        mTabItems = new List<FriendItemMediator>();
        CreateCarousel(4, ScrollType.Vertical, true);
        mCarouselHandler.SetItems(filtered.ToArray(), true);
        mCarouselHandler.GotoElement(0, 0);

        // These handlers are removed and added again on every rebuild that is not skipped, so
        // only one pair is ever subscribed and OnDispose removes it.
        mDraggablePanel.onDragStarted -= DragStarted;
        mDraggablePanel.onDragFinished -= DragStopped;
        mDraggablePanel.onDragStarted += DragStarted;
        mDraggablePanel.onDragFinished += DragStopped;
        // Called once directly so avatars load for the first visible items without waiting for a
        // drag.
        DragStopped();

        // Stored after the rebuild, so a repeat of the same search takes the early refresh path
        // above.
        LastSearchPattern = searchText;

        // need to call last
        SwitchFriendsContent();
    }

    private List<IAvatarCarouselItem> GetVisibleAvatars()
    {
        // Only FriendItemMediator items of type Friend, SendGift or WishGift are kept. This leaves
        // out the InviteAll entry, which has no avatar.
        var visibleItems = mCarouselHandler.VisibleItems;

        var visibleAvatars = new List<IAvatarCarouselItem>();

        foreach (var visibleItem in visibleItems)
        {
            var itemMediator = visibleItem as FriendItemMediator;

            if (itemMediator == null)
            {
                continue;
            }

            var friendVo = itemMediator.FriendVO;

            var typeIsFriend = friendVo.Type == FriendType.Friend ||
                               friendVo.Type == FriendType.SendGift ||
                               friendVo.Type == FriendType.WishGift;

            if (typeIsFriend)
            {
                visibleAvatars.Add(itemMediator);
            }
        }

        return visibleAvatars;
    }

    protected void DragStarted()
    {
        if (_avatarController != null)
        {
            // Avatar loading stops while the list scrolls. DragStopped restarts it for whatever is
            // visible afterwards.
            _avatarController.StopLoading();
        }
    }

    protected void DragStopped()
    {

        ReloadAvatars();
    }

    public void ReloadAvatars()
    {

        var visibleAvatars = GetVisibleAvatars();

        if (_avatarController == null)
        {
            return;
        }

        // For each loaded user info, items are matched by reference equality of UserInfo, not by
        // id. Every visible item holding that same instance is updated.
        _avatarController.LoadAvatars(visibleAvatars, _info =>
        {
            foreach (var carouselItem in visibleAvatars)
            {
                if (carouselItem == null ||
                   carouselItem.UserInfo != _info)
                {
                    continue;
                }

                carouselItem.SetAvatar(null, true);

            }
        });
    }

    public override void Suspend()
    {
        if (NoFriendsContent != null)
        {
            // Suspend is also reused by OnDispose. It hides the no-friends GUI and stops avatar
            // loading.
            NoFriendsContent.HideGuiElements();
        }

        if (_avatarController != null)
        {
            _avatarController.StopLoading();
        }
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        // Runs while the avatar controller still exists, so loading is stopped before the
        // controller is disposed.
        Suspend();

        if (_avatarController != null)
        {
            _avatarController.Dispose();
            // Nulling the controller makes later DragStarted, ReloadAvatars and Suspend calls skip
            // it.
            _avatarController = null;
        }

        if (mDraggablePanel != null)
        {
            // Removes the pair that ApplySearch subscribes.
            mDraggablePanel.onDragStarted -= DragStarted;
            mDraggablePanel.onDragFinished -= DragStopped;
        }

        if (NoFriendsContent != null)
        {
            NoFriendsContent.Dispose();
        }
    }

    public override ICarouselItem<FriendVO> CreateElementMediator(GameObject parent, FriendVO item, GameObject pref = null)
    {
        // The prefab name comes from the overridable PrefabItemName, so a subclass can use another
        // item prefab.
        GameObject preset = ResourceStorage.Instance.Get<GameObject>(PrefabItemName);
        NGUITools.SetActive(preset, true);
        var friendsMediator = GuiManager.I.CreateView<FriendItemMediator>(parent);

        // A new mediator is made for each carousel element on every rebuild. Each one gets its own
        // subscriptions to these handlers.
        friendsMediator.onSendGift += SendGiftHandler;
        friendsMediator.onInviteAll += InviteAllHandler;
        friendsMediator.onInviteRundomIsland += InviteRandomIslandHandler;
        friendsMediator.onVisitFriend += VisitFriendHandler;
        friendsMediator.onSendGiftToThisFriend += SelectGiftHandler;
        friendsMediator.onSendGiftByWish += GiftSendedByWishHandler;
        mTabItems.Add(friendsMediator);

        return friendsMediator;
    }

    protected virtual string PrefabItemName
    {
        get
        {
            return "FriendItem";
        }
    }
}
