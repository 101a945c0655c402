/*
 * Shows one gift as a carousel cell, using one of four panels, and runs two separate flows. In
 * select mode, InitForSelect or InitForWebSelect shows a gift definition with a select button.
 * TryBlockToGift may disable that button and cover it with a reason text, and clicks go out
 * through the stored selection callback. In received mode, SetItem shows a received gift, lets the
 * player accept it through onAcceptGift, and then send a gift back through the select-gift dialog.
 * CleanUp releases the timer, the player event subscription and the icon before each new item and
 * on dispose.
 */
using System;
using Guilds.Models;
using UnityEngine;
using System.Linq;

public class GiftItemMediator : ViewBaseForViewModel<GiftItemViewModel>, ICarouselItem<GiftItemMediator.GiftItemVO>
{
	private const float ICON_SIZE = 140f;

	/// <summary>
	/// The four state roots are the panels SwitchState toggles: it deactivates all of them, then
	/// activates only the requested one.
	/// </summary>
	[SerializeField]
	private GameObject SendGiftBackState;

	[SerializeField]
	private GameObject UseGiftState;

	[SerializeField]
	private GameObject TimeoutState;

	[SerializeField]
	private GameObject SelectGiftState;

	[SerializeField]
	private UILabel SenderName;

	[SerializeField]
	private UILabel GiftName;

	[SerializeField]
	private TextureLoaderMediator GiftIcon;

	[SerializeField]
	private UIButton UseButton;

	[SerializeField]
	private UILabel ReceivedFromLabel;

	[SerializeField]
	private UIButton SendBackButton;

	[SerializeField]
	private UIButton GiftSentButton;

	/// <summary>
	/// Filled by UpdateProgress from the time left until the sender's next free gift.
	/// </summary>
	[SerializeField]
	private FilledProgressBar ProgressBar;

	[SerializeField]
	private GameObject PlayerWantsHeader;

	[SerializeField]
	private TextureLoaderMediator GiftTextureLoader;

	[SerializeField]
	private UILabel GiftNameLabel;

	[SerializeField]
	private UIButton SelectGiftButton;

	[SerializeField]
	private UILabel SelectGiftButtonLabel;

	[SerializeField]
	private UISprite RealGiftPriceSprite;

	[SerializeField]
	private UILabel RealGiftPriceLabel;

	/// <summary>
	/// Overlay that SetBlock shows, with its reason text in the title, when the select button is
	/// removed; Reset hides it again.
	/// </summary>
	[SerializeField]
	private UIWidget CanSendGiftBlocker;

	[SerializeField]
	private UILabel CanSendGiftBlockerTitle;

	[SerializeField]
	private UISprite SelectButtonSprite;

	[SerializeField]
	private UIWidget ReceiveGiftBlocker;

	[SerializeField]
	private UILabel ReceiveGiftBlockerLabel;

	[SerializeField]
	private UIButton SelectedGiftButton;

	[SerializeField]
	private UILabel SelectedGiftButtonLabel;

	[SerializeField]
	private UIButton DebugButton;

	/// <summary>
	/// Raised by UseGiftHandler with the gift and this cell, so the owner can call
	/// SwitchToSendGiftBackState on the same cell once acceptance finishes.
	/// </summary>
	public Action<GiftItemMediator.GiftItemVO, GiftItemMediator> onAcceptGift;

	/// <summary>
	/// Raised by SendGiftBackFinally after the send command has been issued.
	/// </summary>
	public Action<GiftItemMediator.GiftItemVO> onSendGiftBack;

	/// <summary>
	/// Item shown in received mode. CleanUp sets it to null, so the handlers that dereference it
	/// expect SetItem to have run.
	/// </summary>
	private GiftItemMediator.GiftItemVO mGift;

	/// <summary>
	/// Built in SetItem. SwitchState iterates it, so SwitchState needs SetItem to have run first.
	/// </summary>
	private GameObject[] mStates;

	/// <summary>
	/// CleanUp stops it, detaches UpdateProgress from its OnTick and drops the reference.
	/// </summary>
	private Timer mTimer;

	/// <summary>
	/// Set by SetBlock and cleared by Reset; while it is set, Select does not mark the cell
	/// selected.
	/// </summary>
	public bool isBlocked;

	/// <summary>
	/// Set by SwitchToSendGiftBackState. ReceivedGiftsTabContent reads it to rebuild its list even
	/// when the search text has not changed.
	/// </summary>
	public bool isGiftSentToFriend;

	private Action<GiftsDefinition.Gift, bool> _giftSelectedCallback;

	private GiftsDefinition.Gift _giftDef;

	private FriendInfo _friendInfo;

	private FriendVO _targetFriend;

	private bool _forReal;

	/// <summary>
	/// Switches TryBlockToGift from the free-gift rules to the wish rules, and switches the
	/// unavailable-click path to the wish-already-sent dialog.
	/// </summary>
	private bool _openInWishMode;

	private string _selectButtonText;

	/// <summary>
	/// Drives PlayerWantsHeader in UpdateStrings; cleared when the select button is clicked.
	/// </summary>
	private bool _playerWants;

	private bool _giftSelected;

	/// <summary>
	/// Sets up select mode without a target friend: only SelectGiftState is shown, and the button
	/// is wired to OnWebSelectGiftButtonClick. UpdateState then applies whatever selection state
	/// the cell already holds.
	/// </summary>
	public void InitForWebSelect(GiftsDefinition.Gift giftDef, Action<GiftsDefinition.Gift, bool> giftSelectedCallback, string selectButtonText)
	{
		this._giftDef = giftDef;
		this._selectButtonText = selectButtonText;
		this._giftSelectedCallback = giftSelectedCallback;
		NGUITools.SetActive(this.SendGiftBackState, false);
		NGUITools.SetActive(this.UseGiftState, false);
		NGUITools.SetActive(this.TimeoutState, false);
		NGUITools.SetActive(this.SelectGiftState, true);
		this.SelectGiftButtonLabel.text = this._selectButtonText;
		this.GiftNameLabel.text = Locale.Instance.GetString(this._giftDef.GiftDesc);
		// An empty IconId skips the texture load.
		if (!string.IsNullOrEmpty(this._giftDef.IconId))
		{
			this.GiftTextureLoader.LoadTexture(this._giftDef.IconId, false);
		}
		EventDelegate.Add(this.SelectGiftButton.onClick, new EventDelegate.Callback(this.OnWebSelectGiftButtonClick));
		this.UpdateState();
	}

	public void UnSelect()
	{
		this._giftSelected = false;
		this.UpdateState();
	}

	public bool isSelected
	{
		get
		{
			return this._giftSelected;
		}
	}

	/// <summary>
	/// Clears selection and blocking. UnSelect's UpdateState reactivates the select button that
	/// SetBlock may have deactivated, then the button is re-enabled and the blocker overlay hidden.
	/// </summary>
	public void Reset()
	{
		this.UnSelect();
		this.isBlocked = false;
		NGUIHelper.ButtonEnable(this.SelectGiftButton, true);
		NGUITools.SetActive(this.CanSendGiftBlocker.gameObject, false);
	}

	public void SetText(string _text)
	{
		this.SelectGiftButtonLabel.text = _text;
	}

	public void Select()
	{
		if (!this.isBlocked)
		{
			this._giftSelected = true;
			this.UpdateState();
		}
	}

	/// <summary>
	/// Hides the want header and the real-price widgets. It then shows either the select button
	/// with its label (not selected) or the selected-state button (selected).
	/// </summary>
	private void UpdateState()
	{
		NGUITools.SetActive(this.PlayerWantsHeader, false);
		NGUITools.SetActive(this.RealGiftPriceSprite.gameObject, false);
		NGUITools.SetActive(this.RealGiftPriceLabel.gameObject, false);
		if (this._giftSelected)
		{
			NGUITools.SetActive(this.SelectGiftButtonLabel.gameObject, !this._giftSelected);
			NGUITools.SetActive(this.SelectGiftButton.gameObject, !this._giftSelected);
			NGUITools.SetActive(this.SelectedGiftButton.gameObject, this._giftSelected);
		}
		else
		{
			NGUITools.SetActive(this.SelectGiftButton.gameObject, !this._giftSelected);
			NGUITools.SetActive(this.SelectGiftButtonLabel.gameObject, !this._giftSelected);
			NGUITools.SetActive(this.SelectedGiftButton.gameObject, this._giftSelected);
		}
	}

	/// <summary>
	/// Marks the cell selected before invoking the callback, and passes false as the flag.
	/// </summary>
	private void OnWebSelectGiftButtonClick()
	{
		this._giftSelected = true;
		this.UpdateState();
		this._giftSelectedCallback(this._giftDef, false);
	}

	/// <summary>
	/// Resets first, so an earlier block does not survive re-evaluation. Passing canHide as false
	/// means the no-text hide path never runs.
	/// </summary>
	public void TryBlockToGiftWeb(bool _inWishes)
	{
		this.Reset();
		this._openInWishMode = _inWishes;
		this.TryBlockToGift(false);
	}

	/// <summary>
	/// Same panel setup as the web variant, but with an optional target friend (null gives a null
	/// _friendInfo) and the OnSelectGiftButtonClick handler. It ends in UpdateStrings, which
	/// re-runs TryBlockToGift.
	/// </summary>
	public void InitForSelect(GiftsDefinition.Gift giftDef, FriendVO friendVo, bool playerWants, Action<GiftsDefinition.Gift, bool> giftSelectedCallback, string selectButtonText, bool openInWishMode)
	{
		this._giftDef = giftDef;
		this._targetFriend = friendVo;
		this._friendInfo = this._targetFriend != null ? this._targetFriend.FriendInfo : null;
		this._openInWishMode = openInWishMode;
		this._selectButtonText = selectButtonText;
		this._giftSelectedCallback = giftSelectedCallback;
		this._playerWants = playerWants;
		NGUITools.SetActive(this.SendGiftBackState, false);
		NGUITools.SetActive(this.UseGiftState, false);
		NGUITools.SetActive(this.TimeoutState, false);
		NGUITools.SetActive(this.SelectGiftState, true);
		this.SelectGiftButtonLabel.text = this._selectButtonText;
		this.GiftNameLabel.text = Locale.Instance.GetString(this._giftDef.GiftDesc);
		if (!string.IsNullOrEmpty(this._giftDef.IconId))
		{
			this.GiftTextureLoader.LoadTexture(this._giftDef.IconId, false);
		}
		EventDelegate.Add(this.SelectGiftButton.onClick, new EventDelegate.Callback(this.OnSelectGiftButtonClick));
		this.UpdateStrings(true);
	}

	/// <summary>
	/// Blocks at the first failed rule, with its localized reason. Outside wish mode, and only when
	/// the select button exists, it checks in order: the daily free-gift limit, player level
	/// against MinGiftLevelToUnlock, the per-type free limit, then whether the target friend may
	/// receive the gift. In wish mode it checks player level, then the friend's UserInfo level.
	/// Example: MinGiftLevelToUnlock 10 with player level 8 blocks with the level text formatted
	/// with 10.
	/// </summary>
	public void TryBlockToGift(bool canHide = false)
	{
		if (this.SelectGiftButton != null && !this._openInWishMode)
		{
			if (!Locator.Def.GiftsDefinition.CanSendFreeGiftToDay())
			{
				this.SetBlock(Locale.Instance.GetString("all_free_gifts_sent_today"), false);
				return;
			}
			if (Locator.Player.Level < this._giftDef.MinGiftLevelToUnlock)
			{
				this.SetBlock(string.Format(Locale.Instance.GetString("cant_send_gift_cause_player_level"), this._giftDef.MinGiftLevelToUnlock), false);
				return;
			}
			if (!Locator.Def.GiftsDefinition.CanSendThisGiftFree(this._giftDef.GiftItemType))
			{
				this.SetBlock(Locale.Instance.GetString("all_free_gifts_this_type_sent"), false);
				return;
			}
			if (this._targetFriend != null && !Locator.Def.GiftsDefinition.CanReceivedBy(this._targetFriend, this._giftDef))
			{
				// This reason uses the level computed from the gift item type, not the
				// definition's MinGiftLevelToUnlock.
				this.SetBlock(string.Format(Locale.Instance.GetString("can_send_gift_to_friend_by_level"), Locator.Def.GiftsDefinition.GetNeededPlayerLevelByGiftItemType(this._giftDef, false)), false);
				return;
			}
		}
		if (this._openInWishMode)
		{
			if (Locator.Player.Level < this._giftDef.MinGiftLevelToUnlock)
			{
				this.SetBlock(string.Format(Locale.Instance.GetString("cant_send_gift_cause_player_level"), this._giftDef.MinGiftLevelToUnlock), false);
				return;
			}
			if (this._targetFriend != null && this._targetFriend.UserInfo != null && this._targetFriend.UserInfo.Level < this._giftDef.MinGiftLevelToUnlock)
			{
				this.SetBlock(string.Format(Locale.Instance.GetString("can_send_gift_to_friend_by_level"), this._giftDef.MinGiftLevelToUnlock), false);
				return;
			}
		}
		// If no rule failed, a caller passing canHide while SelectButtonSprite is active still
		// blocks, with no text, and only the title is hidden.
		if (this.SelectButtonSprite.gameObject.activeSelf && canHide)
		{
			this.SetBlock(string.Empty, true);
		}
	}

	/// <summary>
	/// Always disables the button and sets isBlocked. With needHideTitle it only hides the overlay
	/// title, leaving the button visible but disabled. Otherwise it deactivates the button and
	/// shows the overlay with the reason text.
	/// </summary>
	private void SetBlock(string text, bool needHideTitle = false)
	{
		NGUIHelper.ButtonEnable(this.SelectGiftButton, false);
		if (needHideTitle)
		{
			NGUITools.SetActive(this.CanSendGiftBlockerTitle.gameObject, false);
		}
		else
		{
			this.SelectGiftButton.gameObject.SetActive(false);
			NGUITools.SetActive(this.CanSendGiftBlocker.gameObject, true);
			this.CanSendGiftBlockerTitle.text = text;
		}
		this.isBlocked = true;
	}

	/// <summary>
	/// Shows the want header according to _playerWants, shows the select label, hides the price
	/// widgets, then re-evaluates blocking.
	/// </summary>
	public void UpdateStrings(bool selectionEnabled = true)
	{
		NGUITools.SetActive(this.PlayerWantsHeader, this._playerWants);
		NGUITools.SetActive(this.SelectGiftButtonLabel.gameObject, true);
		NGUITools.SetActive(this.RealGiftPriceSprite.gameObject, false);
		NGUITools.SetActive(this.RealGiftPriceLabel.gameObject, false);
		this.TryBlockToGift(false);
	}

	/// <summary>
	/// The selection callback runs only while SelectButtonSprite is active. When it is inactive,
	/// wish mode shows an OK dialog naming the gift and the time until the friend's next wish; the
	/// other mode hands the target friend's info to CanSendGift.
	/// </summary>
	private void OnSelectGiftButtonClick()
	{
		this._playerWants = false;
		if (!this.SelectButtonSprite.gameObject.activeSelf)
		{
			if (this._openInWishMode)
			{
				string message = string.Format(Locale.Instance.GetString("wish_already_sent_text"), Locale.Instance.GetString(this._giftDef.GiftDesc), ToolHelper.StringifyTime(this._friendInfo.TimeTillNextWish()));
				DialogYesNoMediator dialogYesNoMediator = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
				dialogYesNoMediator.InitOK(Locale.Instance.GetString("send_wish"), message, "close", true);
			}
			else
			{
				Locator.Def.GiftsDefinition.CanSendGift(string.Empty, this._targetFriend.FriendInfo);
			}
		}
		else
		{
			this._giftSelectedCallback(this._giftDef, false);
		}
	}

	/// <summary>
	/// Clear stops the timer, removes the player event subscription and unmaps the button events.
	/// The two callbacks are nulled so the owning tab is not invoked after disposal.
	/// </summary>
	protected override void OnDispose()
	{
		base.OnDispose();
		this.Clear();
		this.onAcceptGift = null;
		this.onSendGiftBack = null;
	}

	/// <summary>
	/// Can run before any item is set. The timer and icon are null-checked, and removing a delegate
	/// that was never added is a no-op for a C# event.
	/// </summary>
	private void CleanUp()
	{
		if (this.mTimer != null)
		{
			this.mTimer.Stop();
			this.mTimer.OnTick -= this.UpdateProgress;
			this.mTimer = null;
		}
		this.mGift = null;
		Locator.Player.OnLastFreeGiftTimeChanged -= new Action<UserId>(this.HandleOnLastFreeGiftTimeChanged);
		if (this.GiftIcon != null)
		{
			NGUITools.SetActive(this.GiftIcon.gameObject, false);
		}
	}

	/// <summary>
	/// Fills the bar with the elapsed share of the free-gift interval. Example: an interval of 100
	/// with 25 left gives (100 - 25) / 100 = 0.75. The float cast keeps the division from
	/// truncating to 0.
	/// </summary>
	private void UpdateProgress(Timer timer, float deltaTime)
	{
		long timeLeft = this.mGift.FriendInfo.TimeTillNextGift();
		string progressText = ToolHelper.MsToTime(timeLeft, false);
		this.ProgressBar.Progress = ((float)(FriendInfo.FreeGiftInterval - timeLeft) / FriendInfo.FreeGiftInterval);
		this.ProgressBar.SetText(progressText);
	}

	/// <summary>
	/// Entering SendGiftBackState also resets the buttons to show SendBack and hide GiftSent.
	/// </summary>
	private void SwitchState(GameObject newState)
	{
		if (newState == this.SendGiftBackState)
		{
			this.SetCantSendButtonState(true);
		}
		GameObject[] array = this.mStates;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject go = array[i];
			NGUITools.SetActive(go, false);
		}
		NGUITools.SetActive(newState, true);
	}

	/// <summary>
	/// Issues the send command, notifies the owner, marks the VO answered and swaps to the sent
	/// button. Because IsAnswered stays on the VO, a later SetItem with it opens in the answered
	/// state.
	/// </summary>
	private void SendGiftBackFinally(GiftsDefinition.Gift giftToSend, bool forReal)
	{
		SharedLogicCommands.SendGift(this.mGift.FriendInfo.UserId, giftToSend.GiftId, this._container, forReal);
		if (this.onSendGiftBack != null)
		{
			this.onSendGiftBack(this.mGift);
		}
		this.mGift.IsAnswered = true;
		this.SetCantSendButtonState(false);
	}

	/// <summary>
	/// Receives the choice from the select-gift dialog. A free gift is sent at once. A paid
	/// (forReal) gift first asks for confirmation showing its cost; the balance is checked only at
	/// confirmation, and a shortfall opens a not-enough dialog that leads to the market.
	/// </summary>
	private void OnSendAfterApplyGift(GiftsDefinition.Gift giftToSend, bool forReal)
	{
		if (forReal)
		{
			DialogYesNoMediator dialogYesNoMediator = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
			dialogYesNoMediator.OnConfirm += delegate(bool _result)
			{
				if (Locator.Player.RealBalance >= giftToSend.GetGiftCost())
				{
					this.SendGiftBackFinally(giftToSend, forReal);
				}
				else
				{
					DialogYesNoMediator notEnoughDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
					notEnoughDialog.InitNotEnoughResource(GameCurrency.FromRealBalance(giftToSend.GetGiftCost()), string.Empty);
					notEnoughDialog.OnConfirm += new Action<bool>(this.OnBuyRealConfirm);
				}
			};
			dialogYesNoMediator.InitYesNo(Locale.Instance.GetString("send_gift_dialog_title"), Locale.Instance.GetString("friend_invite_send"), Locale.Instance.GetString("send_gift_for_real"), giftToSend.GetGiftCost(), DialogYesNoMediator.CostType.RealBalance, Locale.Instance.GetString("confirmation_ask_description"), false, "yes", "no", true);
		}
		else
		{
			this.SendGiftBackFinally(giftToSend, forReal);
		}
	}

	/// <summary>
	/// Opens the market dialog on the treasures category filtered to real currency.
	/// </summary>
	private void OnBuyRealConfirm(bool _answer)
	{
		this.Use<IGuiManager>().ShowDialog<DialogMarketMediatorBase>(null, null, ShowMethod.AddFront, null).Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals, null, false, false, null);
	}

	/// <summary>
	/// Marks the gift used only when a listener is attached, so without one a click changes
	/// nothing. IsUsed with IsAnswered still false makes SetItem open the send-back state.
	/// </summary>
	private void UseGiftHandler()
	{
		if (this.onAcceptGift != null)
		{
			this.mGift.IsUsed = true;
			this.onAcceptGift(this.mGift, this);
		}
	}

	/// <summary>
	/// Called by the owner after acceptance; the flag it sets makes the tab rebuild its list on the
	/// next search.
	/// </summary>
	public void SwitchToSendGiftBackState()
	{
		this.SwitchState(this.SendGiftBackState);
		this.UpdateReceivedFromLabel();
		this.isGiftSentToFriend = true;
	}

	private void UpdateReceivedFromLabel()
	{
		this.ReceivedFromLabel.text = string.Format(Locale.Instance.GetString("accepted_gift_from"), this.mGift.SenderName);
	}

	/// <summary>
	/// These accessors read _giftDef, which only the select-mode init methods assign; in received
	/// mode it stays null.
	/// </summary>
	public string GiftItemType
	{
		get
		{
			return this._giftDef.GiftItemType;
		}
	}

	public string GiftId
	{
		get
		{
			return this._giftDef.GiftId;
		}
	}

	public GiftsDefinition.Gift GiftDef
	{
		get
		{
			return this._giftDef;
		}
	}

	public bool IsWishMode
	{
		get
		{
			return this._openInWishMode;
		}
	}

	/// <summary>
	/// true shows the send-back button, false shows the already-sent button; exactly one of the two
	/// is active afterwards.
	/// </summary>
	private void SetCantSendButtonState(bool needShow = true)
	{
		if (needShow)
		{
			NGUITools.SetActive(this.SendBackButton.gameObject, true);
			NGUITools.SetActive(this.GiftSentButton.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.SendBackButton.gameObject, false);
			NGUITools.SetActive(this.GiftSentButton.gameObject, true);
		}
	}

	private void CantSendHandler()
	{
		string title = Locale.Instance.GetString("send_gift");
		string message = string.Format(Locale.Instance.GetString("time_till_next_gift"), ToolHelper.StringifyTime(this.mGift.FriendInfo.TimeTillNextGift()));
		this.Use<IGuiManager>().ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront, null).InitOK(title, message, "close", false);
	}

	/// <summary>
	/// Both SendBack and GiftSent lead here. A general CanSendGift check runs first, without a
	/// friend. UserInfo comes from the social friends with the sender's UserId, or is a stub
	/// carrying only the sender's level. A second check runs with the friend's info, then the
	/// select-gift dialog opens, and its choice returns to OnSendAfterApplyGift.
	/// </summary>
	private void SendGiftBackHandler()
	{
		if (!Locator.Def.GiftsDefinition.CanSendGift(string.Empty, null))
		{
			return;
		}
		UserInfo userInfo = this.ViewModel.Friends.Values.FirstOrDefault((UserInfo info) => info.UserId == this.mGift.FriendInfo.UserId);
		if (userInfo == null)
		{
			userInfo = new UserInfo();
			userInfo.Level = this.mGift.SenderLevel;
		}
		FriendVO friendVO = new FriendVO
		{
			Type = FriendType.Friend,
			UserInfo = userInfo,
			FriendInfo = Locator.Player.GetFriendInfo(this.mGift.FriendInfo.UserId),
			PlayerModel = Locator.Player,
			Substate = FriendState.Substate.Default
		};
		if (!Locator.Def.GiftsDefinition.CanSendGift(string.Empty, friendVO.FriendInfo))
		{
			return;
		}
		DialogSelectGiftMediator dialogSelectGiftMediator = GuiManager.I.ShowDialog<DialogSelectGiftMediator>(null, null, ShowMethod.AddFront);
		dialogSelectGiftMediator.Init(new Action<GiftsDefinition.Gift, bool>(this.OnSendAfterApplyGift), friendVO, Locale.Instance.GetString("send_gifts_1"), false);
	}

	private void ChangeSubstateToAlreadySent()
	{
		NGUITools.SetActive(this.SendBackButton.gameObject, false);
		NGUITools.SetActive(this.GiftSentButton.gameObject, true);
	}

	/// <summary>
	/// CleanUp first drops the previous item's timer, subscription and icon, because carousel cells
	/// are reused. The panel is chosen from the VO: used but not answered opens send-back with the
	/// received-from label; answered opens send-back with the sent button; anything else opens the
	/// use panel.
	/// </summary>
	public void SetItem(GiftItemMediator.GiftItemVO item, bool isOptimizationCall = false)
	{
		this.CleanUp();
		this.mGift = item;
		this.mStates = new GameObject[]
		{
			this.SendGiftBackState,
			this.UseGiftState,
			this.TimeoutState,
			this.SelectGiftState
		};
		Events.Map(this.UseButton.onClick, new EventDelegate.Callback(this.UseGiftHandler));
		Events.Map(this.SendBackButton.onClick, new EventDelegate.Callback(this.SendGiftBackHandler));
		Events.Map(this.GiftSentButton.onClick, new EventDelegate.Callback(this.SendGiftBackHandler));
		this.GiftName.text = Locale.Instance.GetString(this.mGift.GiftName);
		this.SenderName.text = this.mGift.SenderName;
		if (this.mGift.IsUsed && !this.mGift.IsAnswered)
		{
			this.SwitchToSendGiftBackState();
		}
		else if (this.mGift.IsAnswered)
		{
			this.SwitchState(this.SendGiftBackState);
			this.SetCantSendButtonState(false);
		}
		else
		{
			this.SwitchState(this.UseGiftState);
		}
		this.GiftIcon.LoadTexture(this.mGift.GiftIcon, false);
		NGUITools.SetActive(this.GiftIcon.gameObject, true);
		// This subscription is added on every SetItem call and removed again in CleanUp.
		Locator.Player.OnLastFreeGiftTimeChanged += new Action<UserId>(this.HandleOnLastFreeGiftTimeChanged);
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	/// <summary>
	/// Acts only when the event is for this gift's sender, the time rule no longer allows a free
	/// gift, and the send-back button is showing; it then swaps to the sent button.
	/// </summary>
	private void HandleOnLastFreeGiftTimeChanged(UserId friendId)
	{
		if (this.mGift != null && this.mGift.FriendInfo != null && this.mGift.FriendInfo.UserId == friendId && !this.mGift.FriendInfo.CanSendFreeGiftByTime() && NGUITools.GetActive(this.SendBackButton.gameObject))
		{
			this.ChangeSubstateToAlreadySent();
		}
	}

	/// <summary>
	/// UnmapAll also removes the button mappings made in SetItem.
	/// </summary>
	public void Clear()
	{
		this.CleanUp();
		Events.UnmapAll();
	}

	/// <summary>
	/// Always true, so the carousel treats every cell as visible.
	/// </summary>
	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		return true;
	}

	/// <summary>
	/// Data for one received gift, built by ReceivedGiftsTabContent.CreateGiftItem. The cell writes
	/// IsUsed and IsAnswered back onto it.
	/// </summary>
	public class GiftItemVO
	{
		public UnusedGiftInfo Source;

		public FriendInfo FriendInfo;

		public string SenderName;

		public int SenderLevel;

		public string GiftIcon;

		public string GiftName;

		public bool IsUsed;

		public bool IsAnswered;

		public IPlayerModel PlayerModel;

		public GiftsDefinition.Gift Def;
	}
}
