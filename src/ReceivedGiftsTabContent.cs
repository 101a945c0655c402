/*
 * Lists the player's unused received gifts as a carousel of gift cells, filtered by sender name.
 * Resume initializes from the data center once, then UpdateView either shows the empty label or
 * runs ApplySearch, which builds one VO per matching gift. Cells report acceptance back here.
 * AcceptGiftHandler may first put essence rewards into storage, then LunchAcceptGiftService
 * consumes the gift and switches the cell to send-back. The draggable panel stays hidden while the
 * list is rebuilt and is shown on the next FixedUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReceivedGiftsTabContent : TabContent<GiftItemMediator.GiftItemVO>
{
	[SerializeField]
	private UILabel NoGiftLabel;

	private IPlayerModel _player;

	private Definitions _defs;

	private IDataCenter _dataCenter;

	/// <summary>
	/// These two hold the gift and its cell between AcceptGiftHandler and LunchAcceptGiftService,
	/// which can run later from a storage callback, so only one acceptance is tracked at a time.
	/// </summary>
	private GiftItemMediator.GiftItemVO _acceptingGift;

	private GiftItemMediator _tempGiftItem;

	/// <summary>
	/// Defers showing the panel to the next FixedUpdate after a rebuild.
	/// </summary>
	private bool _canSetVisible;

	private bool _isInited;

	/// <summary>
	/// Every cell CreateElementMediator has made; entries are only appended, and
	/// CheckNeedRefreshOnResume scans them.
	/// </summary>
	private List<GiftItemMediator> _receivedGiftsStack = new List<GiftItemMediator>();

	/// <summary>
	/// The first call initializes and searches with an empty pattern; later calls reuse the last
	/// pattern.
	/// </summary>
	public override void Resume()
	{
		if (!this._isInited)
		{
			this.Init(this.DataCenter);
			this.UpdateView(false);
		}
		else
		{
			this.UpdateView(true);
		}
		if (EventDelegate.IsValid(this.onResumeComplete))
		{
			EventDelegate.Execute(this.onResumeComplete);
		}
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		this._player = null;
		this._defs = null;
		this._dataCenter = null;
	}

	public override void Suspend()
	{
	}

	/// <summary>
	/// true once any created cell has switched to the send-back state.
	/// </summary>
	private bool CheckNeedRefreshOnResume()
	{
		for (int i = 0; i < this._receivedGiftsStack.Count; i++)
		{
			if (this._receivedGiftsStack[i].isGiftSentToFriend)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns early when the text is unchanged and no cell has been answered. A sender not found
	/// among the social friends is matched against the localized word for a player. Example:
	/// searching "an" keeps a gift from "Anna", and an empty search keeps every gift.
	/// </summary>
	public override void ApplySearch(string searchText)
	{
		if (this.LastSearchPattern == searchText && !this.CheckNeedRefreshOnResume())
		{
			return;
		}
		NGUITools.SetActive(this.mDraggablePanel.gameObject, false);
		// Before Init this returns with the panel left hidden.
		if (this._player == null)
		{
			return;
		}
		List<GiftItemMediator.GiftItemVO> giftItems = new List<GiftItemMediator.GiftItemVO>();
		foreach (UnusedGiftInfo unusedGiftInfo in this._player.UnusedGifts)
		{
			if (unusedGiftInfo != null)
			{
				UserInfo userInfo = this._container.Use<ISocialUser>().Friends.Values.FirstOrDefault((UserInfo _info) => _info != null && _info.UserId == unusedGiftInfo.UserId);
				bool friendNameMatches = userInfo != null && this.ContainsText(userInfo.UserName, searchText);
				bool nonFriendNameMatches = userInfo == null && this.ContainsText(Locale.Instance.GetString("player"), searchText);
				if (friendNameMatches || nonFriendNameMatches)
				{
					GiftItemMediator.GiftItemVO item = this.CreateGiftItem(unusedGiftInfo);
					giftItems.Add(item);
				}
			}
		}
		// CreateCarousel builds the carousel only once, so later calls just replace its items.
		this.CreateCarousel(4, ScrollType.Vertical, true);
		this.mCarouselHandler.SetItems(giftItems.ToArray(), true);
		this.mCarouselHandler.GotoElement(0, 0f, 0f);
		this.LastSearchPattern = searchText;
		this._canSetVisible = true;
	}

	private void FixedUpdate()
	{
		if (this._canSetVisible)
		{
			this._canSetVisible = false;
			NGUITools.SetActive(this.mDraggablePanel.gameObject, true);
		}
	}

	private void Init(IDataCenter dataCenter)
	{
		this._dataCenter = dataCenter;
		this._defs = dataCenter.Definitions;
		this._player = dataCenter.PlayerModel;
		this._isInited = true;
	}

	/// <summary>
	/// When the gift's item type equals an essence type id, the storage helper receives the total
	/// resource count; either of its callbacks continues to LunchAcceptGiftService. Other gifts are
	/// consumed directly.
	/// </summary>
	private void AcceptGiftHandler(GiftItemMediator.GiftItemVO gift, GiftItemMediator senderItem)
	{
		this._tempGiftItem = senderItem;
		this._acceptingGift = gift;
		GiftsDefinition.Gift giftDef = Locator.Def.GiftsDefinition.Gifts[gift.Source.GiftId];
		EssenceDefinition essenceDefinition = Locator.Def.Resources.EnumerateEssences().FirstOrDefault((EssenceDefinition e) => e.TypeId == giftDef.GiftItemType);
		if (essenceDefinition != null)
		{
			ResourceStorageHelper resourceStorageHelper = new ResourceStorageHelper(this._dataCenter);
			int count = (int)giftDef.ResourcesGift.Resources.TotalCount;
			resourceStorageHelper.PutItemsIntoStorage(count, new Action<bool>(this.CompleteAction), new Action(this.LunchAcceptGiftService));
		}
		else
		{
			this.LunchAcceptGiftService();
		}
	}

	/// <summary>
	/// Consumes the gift by its operation id, logs the event, clears the pending gift and switches
	/// the stored cell to send-back.
	/// </summary>
	private void LunchAcceptGiftService()
	{
		this._player.UnusedGifts.UseServiceInfo(this._acceptingGift.Source.OperationId);
		UserEventLog.LogEvent(UserEventType.receive_gift, null, new object[0]);
		this._acceptingGift = null;
		if (this._tempGiftItem != null)
		{
			this._tempGiftItem.SwitchToSendGiftBackState();
			this._tempGiftItem = null;
		}
	}

	private void CompleteAction(bool sellReward)
	{
		this.LunchAcceptGiftService();
	}

	private void SendGiftBackHandler(GiftItemMediator.GiftItemVO gift)
	{
	}

	/// <summary>
	/// A gift list with no entries shows the label and hides the panel; otherwise the search is
	/// re-applied.
	/// </summary>
	private void UpdateView(bool resumed = false)
	{
		bool hasGifts = this._player.UnusedGifts.Count > 0;
		this.NoGiftLabel.gameObject.SetActive(!hasGifts);
		if (hasGifts)
		{
			this.ApplySearch(resumed ? this.LastSearchPattern : string.Empty);
		}
		else
		{
			NGUITools.SetActive(this.mDraggablePanel.gameObject, false);
		}
	}

	/// <summary>
	/// Sender name falls back to the localized player word when the sender is not a social friend.
	/// </summary>
	private GiftItemMediator.GiftItemVO CreateGiftItem(UnusedGiftInfo giftInfo)
	{
		GiftsDefinition.Gift gift = this._defs.GiftsDefinition.Gifts[giftInfo.GiftId];
		FriendInfo friendInfo = this._player.GetFriendInfo(giftInfo.UserId);
		UserInfo userInfo = this._container.Use<ISocialUser>().Friends.Values.FirstOrDefault((UserInfo info) => info.UserId == giftInfo.UserId);
		string senderName = (userInfo != null) ? userInfo.UserName : Locale.Instance.GetString("player");
		string iconId = this.GetIconId(gift);
		GiftItemMediator.GiftItemVO result = new GiftItemMediator.GiftItemVO
		{
			Source = giftInfo,
			FriendInfo = friendInfo,
			SenderName = senderName,
			SenderLevel = giftInfo.SenderLevel,
			GiftIcon = iconId,
			GiftName = gift.GiftDesc,
			PlayerModel = this._player
		};
		return result;
	}

	/// <summary>
	/// When the gift has no icon but names an item, the item definition's icon is used instead.
	/// </summary>
	private string GetIconId(GiftsDefinition.Gift giftDef)
	{
		if (string.IsNullOrEmpty(giftDef.IconId) && !string.IsNullOrEmpty(giftDef.ItemGiftId))
		{
			ObjectDefinition definition = this._defs.GetDefinition<ObjectDefinition>(giftDef.ItemGiftId);
			return definition.IconId;
		}
		return giftDef.IconId;
	}

	/// <summary>
	/// Each cell is created from the GiftItem resource, wired to both handlers and recorded for
	/// refresh checks.
	/// </summary>
	public override ICarouselItem<GiftItemMediator.GiftItemVO> CreateElementMediator(GameObject parent, GiftItemMediator.GiftItemVO item, GameObject pref = null)
	{
		GameObject original = this.Use<IResourceStorage>().Get<GameObject>("GiftItem");
		GiftItemMediator giftItemMediator = this.Use<IGuiManager>().CreateView<GiftItemMediator>(parent, original, null);
		giftItemMediator.onAcceptGift += new Action<GiftItemMediator.GiftItemVO, GiftItemMediator>(this.AcceptGiftHandler);
		giftItemMediator.onSendGiftBack += new Action<GiftItemMediator.GiftItemVO>(this.SendGiftBackHandler);
		this._receivedGiftsStack.Add(giftItemMediator);
		return giftItemMediator;
	}
}
