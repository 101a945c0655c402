/*
 * The web variant of the players top dialog. It hides the social connect button, and it wires the
 * scroll bar and draggable panel so avatar loading stops while dragging and resumes for the
 * visible items when motion ends. Search text changes rerun ShowLeaders, and each rebuild also
 * refreshes avatars and a not-found label. The panel and scroll bar handlers added in
 * WebPrepareScrollBar are removed in OnDispose before the base disposal runs.
 */
using System.Collections.Generic;

using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Web, typeof(DialogPlayersTopMediator), ViewName.DialogPlayersTop)]
class WebDialogPlayersTopMediator : DialogPlayersTopMediatorBase
{
    [SerializeField]
    ScrollBarWithBtnMediator mScrollBar;

    [SerializeField]
    UILabel mPlayerNotFoundLabel;

    protected override void PrepareSocialButton()
    {
        // The web build never shows the social connect button.
        mConnectButton.gameObject.SetActive(false);
    }

    protected override void WebPrepareScrollBar()
    {
        // The scroll bar is optional and only wired when assigned.
        if (mScrollBar != null)
        {
            mScrollBar.Init(_carouselHandler);
            mScrollBar.OnChanged += OnDragStopped;
        }

        mDraggablePanel.scrollWheelFactor = 1f;

        mDraggablePanel.onDragStarted += OnDragStarted;
        mDraggablePanel.onStoppedMoving += OnDragStopped;
        mDraggablePanel.onDragFinished += OnDragStopped;

        EventDelegate.Add(mSearchWidget.onChange, OnSearchChange);

        HintManager.Instance.BindHint(mCloseButton, Locale.Instance.GetString("close"));
        HintManager.Instance.BindHint(mInfoButton, Locale.Instance.GetString("info_button_hint"));
    }

    protected override void ShowLeaders(string searchText = "")
    {
        base.ShowLeaders(searchText);
        if (mPlayerNotFoundLabel != null)
        {
            mPlayerNotFoundLabel.text = Locale.Instance.GetString((_currentUserSet == UserSet.GLOBAL) ? "leaderboards_player_not_found" : "friend_not_found");
            // The label shows only when a non-empty search returns no leaders and the invite block
            // is hidden. For example, searching "abc" with zero results shows the global or friend
            // message, depending on the current user set.
            NGUITools.SetActive(mPlayerNotFoundLabel.gameObject, _leadersCount <= 0
                                                                && !string.IsNullOrEmpty(searchText)
                                                                && mInviteFriendsBlock.activeSelf == false);
        }
        // The list has just been rebuilt, so avatars load for whatever items are now visible.
        OnDragStopped();
    }

    protected override void OnDispose()
    {
        if (mDraggablePanel != null)
        {
            mDraggablePanel.onDragStarted -= OnDragStarted;
            mDraggablePanel.onStoppedMoving -= OnDragStopped;
            mDraggablePanel.onDragFinished -= OnDragStopped;
        }

        if (mScrollBar != null)
        {
            mScrollBar.OnChanged -= OnDragStopped;
        }

        base.OnDispose();
    }

    protected override void OnInfoButtonClick()
    {
        GuiManager.I.ShowDialog<DialogPlayersTopHelpMediator>(this);
    }

    protected override void OnInviteFriendsClick()
    {
        _container.Use<ISocialUser>().InviteFriends(null);
        Close();
    }

    protected override void UpdateButtonColor(UISprite btnBackground, UISprite btnReflect, UIButton button, UserFilter filterToHighlight)
    {
        base.UpdateButtonColor(btnBackground, btnReflect, button, filterToHighlight);
        // The highlighted filter button is enlarged to 1.2 by 1.1, and every other filter button
        // is reset to 1 by 1. The two-argument Vector3 sets z to 0.
        bool enable = _currentUserFilter == filterToHighlight;
        if (enable)
        {
            btnBackground.transform.localScale = new Vector3(1.2f, 1.1f);
        }
        else
        {
            btnBackground.transform.localScale = new Vector3(1f, 1f);
        }
    }

    protected override void PrepareInviteFriendsBlock()
    {
        ShowInviteFriendsBlock("invite_more_friends_fb");
    }

    protected override void OnLeaderboardsLoaded()
    {
        base.OnLeaderboardsLoaded();
        mSearchWidget.Text = Locale.Instance.GetString("search_text");
    }

    private void OnDragStarted()
    {
        // Pauses avatar downloads while the list moves.
        if (_avatarController != null)
        {
            _avatarController.StopLoading();
        }
    }

    private void OnDragStopped()
    {
        if(_avatarController == null)
        {
            return;
        }

        // The callback receives a user info and marks the first queued item with that info by
        // calling SetAvatar(null, true).
        List<IAvatarCarouselItem> avatarsToLoad = UpdateAvatarsToLoad();
        _avatarController.LoadAvatars(avatarsToLoad, (_info) =>
        {
            foreach (var avatar in avatarsToLoad)
            {
                if (avatar != null && avatar.UserInfo == _info)
                {
                    avatar.SetAvatar(null, true);
                    break;
                }
            }
        });
    }

    private List<IAvatarCarouselItem> UpdateAvatarsToLoad()
    {
        var items = _carouselHandler.VisibleItems;
        List<IAvatarCarouselItem> avatarsToLoad = new List<IAvatarCarouselItem>();
        foreach (var item in items)
        {
            var avatarItem = item as IAvatarCarouselItem;
            // Skips items that are not avatar items or that have no user attached.
            if (avatarItem == null || avatarItem.UserInfo == null)
            {
                continue;
            }

            var userInfo = avatarItem.UserInfo;
            // Only users with a photo URL and a social network are queued. The rest get
            // SetAvatar(null, false) at once.
            if (!string.IsNullOrEmpty(userInfo.PhotoUrl) && userInfo.SocialNetwork != SocialNetwork.NONE)
            {
                avatarsToLoad.Add(avatarItem);
            }
            else
            {
                avatarItem.SetAvatar(null, false);
            }
        }
        return avatarsToLoad;
    }

    private void OnSearchChange()
    {
        // Reruns the leaderboard with the current search text on each change.
        ShowLeaders(mSearchWidget.Text);
    }
}
