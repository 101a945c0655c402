/*
 * Drives one carousel entry for a FriendVO. SetItem maps the buttons of every state object to this
 * item's handlers, then uses the entry's Type and whether the user plays the game to activate one
 * state object, initialising it with the entry. Handlers either open gift, wish or guild dialogs
 * or raise the public Action callbacks with the current FriendVO for the owner to act on. As an
 * IAvatarCarouselItem it receives textures through SetAvatar, which routes them to the avatar
 * widgets matching the user. Clear and OnDispose undo mappings, release the invite button lock and
 * uninit avatars.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Garsatia.Gui;
using Garsatia.SocialManagement;
using Guilds;
using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.All, typeof(FriendItemMediator), "FriendItem")]
public class FriendItemMediator : ViewBaseForViewModel<FriendItemViewModel>, IAvatarCarouselItem, IDropDownButtonScenarioAcceptor, ICarouselItem<FriendVO>
{
	[SerializeField]
	private FriendState Friend;
	[SerializeField]
	private InviteFriendState InviteFriend;
	[SerializeField]
	private InviteAllState InviteAll;
	[SerializeField]
	private RandomIslandState InviteIsland;
	[SerializeField]
	private GiftFriendState SelectGiftState;
	[SerializeField]
	private WishGiftFriendState WishState;
	[SerializeField]
	private GuildEmblemSpriteMediator Emblem;
	[SerializeField]
	private UILabel GuildNameLabel;
	
	public Action<FriendVO> onSendGift;
	public Action<FriendVO> onVisitFriend;
	public Action<FriendVO> onInviteFriend;
	public Action<FriendVO> onInviteAll;
	public Action<FriendVO> onInviteRundomIsland;
	public Action<FriendVO> onSendGiftToThisFriend;
	public Action<FriendVO> onSendGiftByWish;

	/// <summary>
	/// Rebuilt by SetItem; null until the first SetItem, which Clear and OnDispose use to tell an
	/// item that was never set.
	/// </summary>
	private List<MonoBehaviour> _states;
	private FriendVO _friend;
	/// <summary>
	/// Unlock callback returned by LockButton; Clear invokes it once and drops it so a recycled
	/// item starts with an unlocked invite button.
	/// </summary>
	private Action _inviteUnlockAction = null;
	/// <summary>
	/// GameObject of the state last activated by SwitchState; UpdateItem and IsBlocked read it, so
	/// they need SetItem to have run.
	/// </summary>
	private GameObject _currentState = null;

	/// <summary>
	/// Reading throws NotSupportedException; values flow one way, from the view model's GuildEmblem
	/// through the binding in PrepareBindings into the emblem widget.
	/// </summary>
	private Guilds.Models.Emblem GuildEmblem {
		get
		{
			throw new NotSupportedException();
		}
		set
		{
			Emblem.ViewModel.Emblem = value;
		}
	}

	private string GuildName {
		get
		{
			throw new NotSupportedException();
		}
		set
		{
			GuildNameLabel.text = value;
		}
	}
	
	private bool GuildInfoAvailable {
		get
		{
			throw new NotSupportedException();
		}
		set
		{
			NGUITools.SetActive(Emblem.gameObject, value);
			NGUITools.SetActive(GuildNameLabel.gameObject, value);
		}
	}

	#region Send gift button

	private void SendGiftClickHandler()
	{
		if (_friend == null)
		{
			return;
		}

		if (_friend.FriendInfo == null)
		{
			return;
		}

		var gm = Locator.Def.GiftsDefinition;

		var friend = _friend.FriendInfo;
		// The check uses an empty gift item type here; SendGift repeats it with the chosen gift's
		// type for real gifts. The substate reset below runs whether or not the dialog opened, but
		// not on the early returns above.
		if (gm.CanSendGift(string.Empty, friend))
		{
			DialogSelectGiftMediator dlg = GuiManager.I.ShowDialog<DialogSelectGiftMediator>();
			dlg.Init(GiftSelectedForSendHandler, _friend, Locale.Instance.GetString("send_gifts_1"), false);
		}
		Friend.ResetSubstateToDefault();
	}

	#endregion

	#region Send wishes button

	private void SendWishClickHandler()
	{
		// With no wishes left the item shows a notice and returns without resetting its substate.
		if (SharedLogicQuery.Instance.Player.GetWishesLeft() == 0) // not enough wishes
		{
			string header = Locale.Instance.GetString("send_wish");
			string mess = Locale.Instance.GetString("no_wishes_left");
			DialogYesNoMediator dlg = GuiManager.I.ShowDialog<DialogYesNoMediator>();
			dlg.InitOK(header, mess);
			return;
		}
		
		// Otherwise either a picker opens for a new wish, or a notice names the last wished gift
		// and the time until another wish is allowed.
		if (_friend.FriendInfo.CanSendWish())
		{
			DialogSelectGiftMediator dlg = GuiManager.I.ShowDialog<DialogSelectGiftMediator>();
			dlg.Init(WishedGiftSelectedCallback, _friend, Locale.Instance.GetString("send_wish_short"), true);
		}
		else
		{
			var giftDef = Locator.Def.GiftsDefinition.Gifts[_friend.FriendInfo.LastWishGiftId];
			string mess = string.Format(Locale.Instance.GetString("wish_already_sent_text"), Locale.Instance.GetString(giftDef.GiftDesc),
				ToolHelper.StringifyTime(_friend.FriendInfo.TimeTillNextWish()));

			DialogYesNoMediator dlg = GuiManager.I.ShowDialog<DialogYesNoMediator>();
			dlg.InitOK(Locale.Instance.GetString("send_wish"), mess);
		}
		Friend.ResetSubstateToDefault();
	}

	private void WishedGiftSelectedCallback(GiftsDefinition.Gift giftDef, bool forReal)
	{
		ViewModel.SendWish(_friend.FriendInfo, giftDef);
        Friend.SetSubstate(FriendState.Substate.Default);
    }

    #endregion

    #region Button handlers

    private void GiftSelectedForSendHandler(GiftsDefinition.Gift giftToSend, bool forReal)
    {
		// onSendGift is raised only when SendGift reports success.
		if (!SendGift(giftToSend, forReal))
        { 
            return;
        }

		if (onSendGift != null)
		{
			onSendGift(_friend);
		}
    }

    private void SendGiftFinally(GiftsDefinition.Gift gift, bool forReal)
    {
        SharedLogicCommands.SendGift(_friend.FriendInfo.UserId, gift.GiftId, _container, forReal);
        DisposeWish();
    }

    private void DisposeWish()
    {
        WishState.DisposeWish();
        Locator.Player.UpdateSentGifts();
    }

    /// <summary>
    /// For a real gift this only checks, against the player's current FriendInfo, that the gift
    /// type may be sent, returning false if not; only a non-real gift is sent here, through
    /// SendGiftFinally.
    /// </summary>
    private bool SendGift(GiftsDefinition.Gift gift, bool forReal)
    {
        if (forReal)
        {
            FriendInfo friendInfo = Locator.Player.GetFriendInfo(_friend.UserInfo.UserId);

            if (!Locator.Def.GiftsDefinition.CanSendGift(gift.GiftItemType, friendInfo))
            {
                return false;
            }
        }
        else
        {
            SendGiftFinally(gift, forReal);
        }

        return true;
    }

    private void SendWishedGiftHandler()
    {
		FriendInfo friendInfo = Locator.Player.GetFriendInfo(_friend.UserInfo.UserId);
		bool giftsTimerCountdownEnded = friendInfo.CanSendFreeGiftByTime();
        bool freeGiftAvailable = Locator.Def.GiftsDefinition.CanSendThisGiftFree(WishState.WishedGfit.GiftItemType);

        // Free needs both the friend's gift timer to have ended and the wished gift type to be
        // free; e.g. timer ended but a non-free type gives free false, so SendGift runs its
        // real-gift path.
        bool free = giftsTimerCountdownEnded && freeGiftAvailable;
		if (!SendGift(WishState.WishedGfit, !free))
		{
			return;
		}
		
		if (onSendGiftByWish != null)
		{
			onSendGiftByWish(_friend);
		}

		DisposeWish();
    }

    #endregion

    #region Real coins

    private void OnBuyRealConfirm(bool answer)
    {
        DialogMarketMediatorBase dg =
            GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
        dg.Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
    }

    private void SendGiftToThisFriendHandler()
    {
		onSendGiftToThisFriend(_friend);
		SelectGiftState.UpdateButtonStatus();
    }

    #endregion

    #region BUTTON HANDLERS

    public void UpdateItem()
    {
        // GetComponent yields null when the active state has no WishGiftFriendState, so only
        // wish-gift items update.
        WishGiftFriendState state = _currentState.GetComponent<WishGiftFriendState>();
        if (state != null)
        {
            state.UpdateState();
        }
    }

    private void VisitFriendHandler()
	{
        if (onVisitFriend != null)
        {
             onVisitFriend(_friend);
        }

		Friend.ResetSubstateToDefault();
    }

    // UI_BUTTON_HANDLER: onClick call "FriendItemMediator.InviteFriendHandler" to InviteFriend.InviteButton
    private void InviteFriendHandler()
	{
	    if(_friend == null)
	    {
		    return;
	    }

		// A positive InviteTimeRemain blocks the click entirely, without locking the button.
		if(_friend.UserInfo.InviteTimeRemain(Locator.Player, Locator.Def.CommonDef) > 0)
        {
            return;
        }

	    // The button stays locked until Clear calls the stored unlock action.
	    _inviteUnlockAction = InviteFriend.InviteButton.LockButton();
	    ViewModel.InviteFriend(_friend.UserInfo);

		if (onInviteFriend != null)
		{
            onInviteFriend(_friend);
		}
	}

	// UI_BUTTON_HANDLER: onClick call "FriendItemMediator.InviteAllFriendsHandler" to InviteAll.InviteFriendsButton
	private void InviteAllFriendsHandler()
	{
		if (onInviteAll != null)
		{
			onInviteAll(_friend);
		}
	}

	// UI_BUTTON_HANDLER: onClick call "FriendItemMediator.InviteRandomIslandHandler" to InviteIsland.InviteRandomIslandButton
	private void InviteRandomIslandHandler()
	{
		if (onInviteRundomIsland != null)
		{
			onInviteRundomIsland(_friend);
		}
	}

    #endregion

    #region STATE SWITCHING

	private T SwitchState<T>(T state) where T : Component
	{
		// Deactivates every other state object; callers chain Init on the returned state, e.g.
		// SwitchState(Friend).Init(_friend).
		foreach (var stateObj in _states)
		{
			if (stateObj != state)
			{
				Disabler.SetActive(stateObj.gameObject, false);
			}
		}
	    Disabler.SetActive(state.gameObject, true);
	    _currentState = state.gameObject;
	    return state;
	}

	#endregion

	public FriendVO FriendVO
	{
		get
		{
			return _friend;
		}
	}

	protected override void OnDispose()
	{
		base.OnDispose();

		//process dispose of all states
		Clear();
		if (_states != null)
		foreach (var state in _states)
		{
			var stateDispose = state as IDisposable;
			if (stateDispose != null)
			{
				stateDispose.Dispose();
			}
		}

		onInviteAll = null;
		onInviteFriend = null;
		onInviteRundomIsland = null;
		onSendGift = null;
		onVisitFriend = null;
		onSendGiftToThisFriend = null;
		onSendGiftByWish = null;
	}

	#region IViewBase implementation

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	protected override void PrepareBindings()
	{
		this.Bind(() => GuildInfoAvailable, vm => vm.GuildInfoAvailable);
		this.Bind(() => GuildEmblem, vm => vm.GuildEmblem);
		this.Bind(() => GuildName, vm => vm.GuildName);
	}

	#endregion

	#region IFriendItemView implementation 

	public void SetItem(FriendVO item, bool isOptimizationCall = false)
	{
        // Unmapping first lets a recycled item be set again without its buttons calling handlers
        // twice.
        Events.UnmapAll();

        _friend = item;
        _states = new List<MonoBehaviour>() { Friend, InviteAll, InviteFriend, InviteIsland, SelectGiftState, WishState };

		// Buttons of every state are mapped, not only the one activated below; SwitchState leaves
		// only that one active.
		Events.Map(InviteFriend.InviteButton.onClick, InviteFriendHandler);

		Events.Map(InviteAll.InviteFriendsButton.onClick, InviteAllFriendsHandler);

		Events.Map(InviteIsland.InviteRandomIslandButton.onClick, InviteRandomIslandHandler);

		Events.Map(SelectGiftState.GiftButton.onClick, SendGiftToThisFriendHandler);

		Events.Map(WishState.GiftButton.onClick, SendWishedGiftHandler);

        ViewModel.SetItem(item);

		switch (_friend.Type)
		{
			case FriendType.InviteIsland:
                SwitchState(InviteIsland);
				break;
			case FriendType.InviteAll:
                SwitchState(InviteAll);
				// On Android the invite-all button is disabled when the player is authenticated in
				// neither of the two social services checked.
				if (Use<IConfig>().PlatformId == RunPlatform.Android
					&& !ViewModel.AuthenticatedInFacebook
					&& !ViewModel.AuthenticatedInGameCenter)
				{
					InviteAll.InviteFriendsButton.ButtonEnable(false);
				}
				break;
			case FriendType.Friend:
			    if (FriendVO.UserInfo.IsPlayingGame)
			    {
                    SwitchState(Friend).Init(_friend);
			    }
				else
				{
					SwitchState(InviteFriend).Init(_friend);
					// The invite button is locked when this friend was already invited through
					// GpgService on Android under GGS, or when the view model reports
					// InviteAlloced for the entry.
					if (Use<IConfig>().PlatformId == RunPlatform.Android 
						&& ViewModel.SocialCode == SocialNetwork.GGS)
					{
						if (GpgService.IsFriendInvited(_friend.UserInfo.UserId.HybridId))
						{
							_inviteUnlockAction = InviteFriend.InviteButton.LockButton();
						}
					}
					if (ViewModel.InviteAlloced(_friend))
					{
						_inviteUnlockAction = InviteFriend.InviteButton.LockButton();
					}
				}
				break;
			case FriendType.SendGift:
			    SwitchState(SelectGiftState).Init(_friend);
				break;
			case FriendType.WishGift:
			    SwitchState(WishState).Init(_friend);
				break;

			default:
				// Any Type not listed aborts SetItem with an exception, after the events were
				// mapped and the view model was set.
				throw new Exception("Undefined FriendType: \"" + _friend.Type + "\"");
		}
	}

    public void UpdateUserInfo()
    {
        Friend.UpdateUserInfo();
    }

	public bool IsBlocked()
	{
		WishGiftFriendState state = _currentState.GetComponent<WishGiftFriendState>();
		if (state != null) {
			return state.isBlocked ();
		}
		return false;
	}

	public void Clear()
	{
        Events.UnmapAll();

		if (_states == null)
		{
			return;
		}

		if (_inviteUnlockAction != null)
		{
			_inviteUnlockAction();
			_inviteUnlockAction = null;
		}

		// unload user avatars	
		SetAvatar(null, true);
	}

    #endregion

	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		// Always measured on the Friend state's avatar widget, whichever state is active, with
		// bounds taken relative to relativeTo.
		return Friend.FriendWidget.UserAvatar.CalculateBounds(relativeTo).Intersects(inBounds);
	}

	public UserInfo UserInfo
	{
		get
		{
			return this.FriendVO.UserInfo;
		}
	}

    public void SetAvatar(Texture tex, bool forceUninit = false)
    {
        if (_friend == null || _friend.UserInfo == null)
        {
            return;
        }

        // Players of the game show the avatar in three widgets, the friend, gift-select and wish
        // states; others only in the invite state's widget.
        if (_friend.UserInfo.IsPlayingGame)
        {
            if (Friend.FriendWidget == null)
            {
                return;
            }

            // On forceUninit the friend and gift-select widgets are uninitialised while the wish
            // widget gets tex, which is null when called from Clear.
            if (forceUninit)
            {
                Friend.FriendWidget.UninitAvatar();
                SelectGiftState.FriendWidget.UninitAvatar();
                WishState.FriendAvatarWidget.SetAvatar(tex);
            }
            else
            {
                Friend.FriendWidget.SetAvatar(tex);
                SelectGiftState.FriendWidget.SetAvatar(tex);
                WishState.FriendAvatarWidget.SetAvatar(tex);
            }
        }
        else
        {
            if (InviteFriend.FriendWidget == null)
            {
                return;
            }

            if (forceUninit)
            {
                InviteFriend.FriendWidget.UninitAvatar();
            }
            else
            {
                InviteFriend.FriendWidget.SetAvatar(tex);
            }
        }
    }

    internal void CreateDropDown()
    {
        var guiManager = Use<IGuiManager>();
        DropDownGuildsScenario dropdown;                        
        var model = ViewModel.CreateDropDownViewModel();
        dropdown = guiManager.CreateView<DropDownGuildsScenario>(null, null, model);
        // This item is passed as the acceptor, so the chosen entry comes back through
        // AcceptDropDownResult; the friend widget's frame anchors the drop-down.
        dropdown.Initialize(Friend.FriendWidget.Frame, this, GetInstanceID());

        Use<IScenarioService>().StartScenario(dropdown);
    }

    #region IDropDownButtonScenarioAcceptor implementation

	public void AcceptDropDownResult(DropDownValue result)
	{
        // Reset first so the substate returns to Default even when the drop-down ends with a null
        // result.
        Friend.SetSubstate(FriendState.Substate.Default);

		if (result == null)
		{
			return;
		}

        // Ids 0, 1 and 2 open the wish, gift and guild info flows; any other id does nothing.
        switch (result.Id)
        {
            case 0:
                SendWishClickHandler();
                break;
            case 1:                
				SendGiftClickHandler();
                break;
            case 2:                
                var viewModel = Use<IGuiManager>().CreateView<DialogGuildsMediator>().ViewModel;
                viewModel.GuildInfo = UserInfo.GuildInfo;
                viewModel.ContentCases = DialogGuildsViewModel.EContentCases.InfoOnly;
                break;
        }
	}

	#endregion
}
