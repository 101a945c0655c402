/*
 * Drives one row of an inbox list. SetItem stores an InboxData, and Refresh then shows the child
 * object in states that matches the item's State and fills in the header, the labels, the icons
 * and the green, red and blue buttons for that state. Awake maps the button clicks to handlers
 * that choose one of the public Action callbacks by State. Refresh does nothing until Start has
 * run, and Start re-runs it when an item was set earlier. For Wish items, Update refreshes the
 * buttons again every few seconds so the countdown labels stay current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InboxElementMediator : EventController, IAvatarCarouselItem, ICarouselItem<InboxData>
{
	/// <summary>
	/// Seconds between button refreshes for Wish rows in Update.
	/// </summary>
	private const float UpdateInterval = 5f;

	[SerializeField]
	private Layout buttonsLayout;

	[SerializeField]
	private UILabel header;

	[SerializeField]
	private UIButton showNextButton;

	[SerializeField]
	private UILabel showNextLabel;

	[SerializeField]
	private TextureLoaderMediator icon;

	[SerializeField]
	private FriendSNWidget userIcon;

	[SerializeField]
	private UILabel description;

	[SerializeField]
	private LabeledButton greedButton;

	[SerializeField]
	private LabeledButton redButton;

	[SerializeField]
	private LabeledButton blueButton;

	/// <summary>
	/// Indexed by the integer value of InboxDataState, since Refresh activates states[(int)State]
	/// after hiding every entry.
	/// </summary>
	[SerializeField]
	private List<GameObject> states;

	/// <summary>
	/// Width of the green sprite for a plain label; the timeout width is used when the label shows
	/// a countdown.
	/// </summary>
	[SerializeField]
	private int GreenButtonNormalWidth;

	[SerializeField]
	private int GreenButtonTimeoutWidth;

	/// <summary>
	/// Refresh returns early while this is false, so a SetItem call before Start only stores the
	/// item and Start does the first refresh.
	/// </summary>
	private bool mStarted;

	/// <summary>
	/// Holds the Time.time after which Update may refresh the Wish buttons again; it starts at
	/// zero, so the first qualifying frame refreshes.
	/// </summary>
	private float mNextUpdateTime;

	public Action<InboxData> OnInviteApply;

	public Action<InboxData> OnInviteReject;

	public Action<InboxData> OnVisitFriend;

	public Action<InboxData> OnConfirmFriend;

	public Action<InboxData> OnGetGift;

	public Action<InboxData> OnSendGiftForWish;

	public Action<InboxData> OnGetAndSendGift;

	public Action<InboxData> OnShowNext;

	public InboxData Item
	{
		get;
		private set;
	}

	public UserInfo UserInfo
	{
		get
		{
			// Only NewPlayer and Invite rows have an avatar; every other state yields null, which
			// makes SetAvatar uninit the icon.
			return (this.Item == null || this.Item.State != InboxDataState.NewPlayer && this.Item.State != InboxDataState.Invite) ? null : this.Item.Sender;
		}
	}

	public void SetAvatar(UnityEngine.Texture _texture, bool _forceUninit = false)
	{
		if (this.UserInfo == null || _forceUninit)
		{
			this.userIcon.UninitAvatar();
		}
		else
		{
			this.userIcon.SetAvatar(_texture);
		}
	}

	private void Awake()
	{
		// Each handler re-checks Item and State, so clicks on a cleared row or in a non-matching
		// state do nothing.
		this.Events.Map(this.greedButton.Button.onClick, new EventDelegate.Callback(this.OnGreenButtonClick));
		this.Events.Map(this.redButton.Button.onClick, new EventDelegate.Callback(this.OnRedButtonClick));
		this.Events.Map(this.blueButton.Button.onClick, new EventDelegate.Callback(this.OnBlueButtonClick));
		this.Events.Map(this.showNextButton.onClick, new EventDelegate.Callback(this.OnShowNextButtonClick));
	}

	private void Start()
	{
		this.mStarted = true;
		if (this.Item != null)
		{
			this.Refresh();
		}
	}

	public override void Update()
	{
		// Wish labels depend on gift cooldowns. For example, a refresh at Time.time 12.3 schedules
		// the next one for 17.3.
		if (this.Item != null && this.Item.State == InboxDataState.Wish && Time.time > this.mNextUpdateTime)
		{
			this.mNextUpdateTime = Time.time + UpdateInterval;
			this.RefreshButtons();
		}
	}

	private void OnGreenButtonClick()
	{
		if (this.Item == null)
		{
			return;
		}
		switch (this.Item.State)
		{
		case InboxDataState.Gift:
			this.OnGetGift(this.Item);
			break;
		case InboxDataState.Invite:
			this.OnInviteApply(this.Item);
			break;
		case InboxDataState.NewPlayer:
			this.OnVisitFriend(this.Item);
			break;
		case InboxDataState.Wish:
		{
			// These are the same conditions under which RefreshGreenButton shows "send_back_1";
			// otherwise the button shows a countdown, and the click is ignored.
			FriendInfo friendInfo = Locator.Player.GetFriendInfo(this.Item.Sender.UserId);
			bool hasGiftsLeft = Locator.Player.TotalGiftsRemaining > 0;
			bool friendCooldownOver = friendInfo.CanSendFreeGiftByTime();
			if (hasGiftsLeft && friendCooldownOver)
			{
				// The item is marked as sent and refreshed before the callback, so the green
				// button hides and the blue "gift_sent" button appears at once.
				this.Item.WishedGiftSent = true;
				this.Refresh();
				this.OnSendGiftForWish(this.Item);
			}
			break;
		}
		}
	}

	private void OnRedButtonClick()
	{
		if (this.Item == null)
		{
			return;
		}
		if (this.Item.State == InboxDataState.Invite)
		{
			this.OnInviteReject(this.Item);
		}
		else if (this.Item.State == InboxDataState.NewPlayer)
		{
			this.OnConfirmFriend(this.Item);
		}
	}

	private void OnBlueButtonClick()
	{
		if (this.Item == null)
		{
			return;
		}
		if (this.Item.State == InboxDataState.Gift)
		{
			this.OnGetAndSendGift(this.Item);
		}
	}

	private void OnShowNextButtonClick()
	{
		if (this.Item == null)
		{
			return;
		}
		if (this.Item.State == InboxDataState.Button)
		{
			this.OnShowNext(this.Item);
		}
	}

	public void SetItem(InboxData inboxData, bool _isOptimizationCall = false)
	{
		this.Item = inboxData;
		this.Refresh();
	}

	public void Refresh()
	{
		if (!this.mStarted)
		{
			return;
		}
		for (int i = 0; i < this.states.Count; i++)
		{
			Disabler.SetActive(this.states[i], false);
		}
		// Button and Count rows only show localized text, in the show-next label and in the header
		// respectively.
		Disabler.SetActive(this.states[(int)this.Item.State], true);
		if (this.Item.State == InboxDataState.Button)
		{
			this.showNextLabel.text = Locale.Instance.GetString(this.Item.Text);
		}
		else if (this.Item.State == InboxDataState.Count)
		{
			this.header.text = Locale.Instance.GetString(this.Item.Text);
		}
		else
		{
			this.RefreshButtons();
			// Gift and Wish rows show the gift icon. Other rows show the sender avatar with a name
			// hint when there is a sender, and otherwise show neither.
			bool showGiftIcon = this.Item.State == InboxDataState.Gift || this.Item.State == InboxDataState.Wish;
			Disabler.SetActive(this.icon.gameObject, showGiftIcon);
			bool showUserIcon = !showGiftIcon && this.Item.Sender != null;
			Disabler.SetActive(this.userIcon.gameObject, showUserIcon);
			if (showUserIcon)
			{
				HintManager.Instance.BindHint(this.userIcon, this.Item.Sender.UserName, TextHintData.Align.Auto, null);
			}
			else if (showGiftIcon)
			{
				if (this.Item.State == InboxDataState.Gift)
				{
					this.LoadGiftIcon(this.Item.Gift.GiftId);
				}
				else if (this.Item.State == InboxDataState.Wish)
				{
					this.LoadGiftIcon(this.Item.WishGiftId);
				}
			}
			// Unlike the header and show-next label, the description gets Item.Text without
			// localization.
			this.description.text = this.Item.Text;
		}
	}

	private void RefreshButtons()
	{
		this.RefreshGreenButton();
		this.RefreshRedButton();
		this.RefreshBlueButton();
		this.RepositionButtons();
	}

	private void RefreshGreenButton()
	{
		bool active = true;
		bool localize = true;
		int buttonWidth = this.GreenButtonNormalWidth;
		string labelKey;
		// If the player has no gifts left, the label counts down to the next free gift; if the
		// friend's cooldown is running, it counts down to that. Otherwise it shows "send_back_1".
		// Formatted text is already localized, so localize is false.
		if (this.Item.Sender != null && this.Item.State == InboxDataState.Wish)
		{
			FriendInfo friendInfo = Locator.Player.GetFriendInfo(this.Item.Sender.UserId);
			if (Locator.Player.TotalGiftsRemaining > 0)
			{
				if (friendInfo.CanSendFreeGiftByTime())
				{
					labelKey = "send_back_1";
				}
				else
				{
					string timeLeft = ToolHelper.StringifyTime(friendInfo.TimeTillNextGift());
					labelKey = string.Format(Locale.Instance.GetString("send_gifts_after_timeout"), timeLeft);
					buttonWidth = this.GreenButtonTimeoutWidth;
					localize = false;
				}
			}
			else
			{
				string timeLeft = ToolHelper.StringifyTime(Locator.Player.TimeTillNextFreeGift);
				labelKey = string.Format(Locale.Instance.GetString("send_gifts_after_timeout"), timeLeft);
				buttonWidth = this.GreenButtonTimeoutWidth;
				localize = false;
			}
			// Once the wish gift has been sent, the green button hides whatever its label is.
			active = !this.Item.WishedGiftSent;
		}
		else
		{
			// NewPlayer gets "goto_friend"; every other state, including Wish with no sender, gets
			// "accept".
			labelKey = ((this.Item.State != InboxDataState.NewPlayer) ? "accept" : "goto_friend");
		}
		this.greedButton.GetComponent<UISprite>().width = buttonWidth;
		this.SetButton(this.greedButton, active, labelKey, localize);
	}

	private void RefreshRedButton()
	{
		// Hidden for Gift and Wish rows; for NewPlayer it reads "close" and a click raises
		// OnConfirmFriend.
		bool active = this.Item.State != InboxDataState.Gift && this.Item.State != InboxDataState.Wish;
		string labelKey = (this.Item.State != InboxDataState.NewPlayer) ? "reject" : "close";
		this.SetButton(this.redButton, active, labelKey, true);
	}

	private void RefreshBlueButton()
	{
		bool blueButtonActive = false;
		string labelKey = string.Empty;
		if (this.Item.State == InboxDataState.Gift)
		{
			// For Gift rows, the button appears only when a gift can go back to the sender now;
			// for Wish rows, it appears as a "gift_sent" marker after sending.
			blueButtonActive = this.CanSendGiftToSender();
			labelKey = "gift_accept_and_send";
		}
		if (this.Item.State == InboxDataState.Wish)
		{
			blueButtonActive = this.Item.WishedGiftSent;
			labelKey = "gift_sent";
		}
		this.UpdateBlueButtonHint(blueButtonActive);
		// Sets whether the button can be clicked, separately from the visibility that SetButton
		// sets.
		NGUIHelper.ButtonEnable(this.blueButton.Button, blueButtonActive, false);
		this.SetButton(this.blueButton, blueButtonActive, labelKey, true);
	}

	private void UpdateBlueButtonHint(bool blueButtonActive)
	{
		// For a sent Wish row, CanSendGiftToSender is false because the state is not Gift, so the
		// disabled overlay shows with the "gift_already_sent" hint. An active Gift row always
		// passed that check, so its overlay hides.
		if (blueButtonActive)
		{
			bool canSendGift = this.CanSendGiftToSender();
			NGUITools.SetActive(this.blueButton.DisabledWidget.gameObject, !canSendGift);
			if (!canSendGift)
			{
				HintManager.Instance.BindHint(this.blueButton.DisabledWidget, Locale.Instance.GetString("gift_already_sent"), TextHintData.Align.Auto, null);
			}
			else
			{
				HintManager.Instance.UnbindHint(this.blueButton.DisabledWidget);
			}
		}
	}

	private void RepositionButtons()
	{
		this.buttonsLayout.Reposition();
		this.buttonsLayout.repositionNow = true;
	}

	private void LoadGiftIcon(string giftId)
	{
		Definitions definitions = this.Item.Group.DataCenter.Definitions;
		GiftsDefinition.Gift gift = definitions.GiftsDefinition.Gifts[giftId];
		// A gift with no icon of its own but with an item id borrows that item's ObjectDefinition
		// icon.
		if (string.IsNullOrEmpty(gift.IconId) && !string.IsNullOrEmpty(gift.ItemGiftId))
		{
			this.icon.LoadTexture(definitions.GetDefinition<ObjectDefinition>(gift.ItemGiftId).IconId, false);
		}
		else
		{
			this.icon.LoadTexture(gift.IconId, false);
		}
		HintManager.Instance.BindHint(this.icon, Locale.Instance.GetString(gift.GiftDesc), TextHintData.Align.Auto, null);
	}

	private bool CanSendGift()
	{
		IPlayerModel playerModel = this.Item.Group.DataCenter.PlayerModel;
		// Requires the Gift state, so this is false for every Wish row.
		return this.Item.State == InboxDataState.Gift && playerModel.TotalGiftsRemaining > 0 && this.Item.Sender != null;
	}

	private bool CanSendGiftToSender()
	{
		if (!this.CanSendGift())
		{
			return false;
		}
		if (this.Item.Sender == null)
		{
			return false;
		}
		// Reads the player model through the item's group, whereas the green-button path uses
		// Locator.Player.
		IPlayerModel playerModel = this.Item.Group.DataCenter.PlayerModel;
		FriendInfo friendInfo = playerModel.GetFriendInfo(this.Item.Sender.UserId);
		return friendInfo != null && friendInfo.CanSendFreeGiftByTime();
	}

	private void SetButton(LabeledButton _button, bool _active, string _labelKey, bool localize = true)
	{
		// Unity's bool conversion is false for a missing or destroyed component, so such buttons
		// are skipped.
		if (!_button)
		{
			return;
		}
		NGUITools.SetActive(_button.gameObject, _active);
		// A hidden button keeps its previous label text.
		if (_active)
		{
			if (localize)
			{
				_button.Label.text = Locale.Instance.GetString(_labelKey);
			}
			else
			{
				_button.Label.text = _labelKey;
			}
		}
	}

	public void Clear()
	{
		// The avatar is cleared only when an item was set, while the icon unload and both hint
		// unbinds always run.
		if (this.Item != null)
		{
			this.SetAvatar(null, true);
			this.Item = null;
		}
		this.icon.Unload();
		HintManager.Instance.UnbindHint(this.icon);
		HintManager.Instance.UnbindHint(this.userIcon);
	}

	public void UpdateUserInfo()
	{
	}

	/// <summary>
	/// Always reports the row as visible, whatever bounds are passed.
	/// </summary>
	public bool IsVisible(Bounds _inBounds, Transform _relativeTo)
	{
		return true;
	}
}
