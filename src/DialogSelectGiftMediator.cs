/*
 * Builds a dialog that lists the gifts for the player's level, for sending either to a friend or
 * as a wish, and reports the chosen gift through a caller-supplied callback. Each public Init
 * refreshes sent-gift state and fills giftDefs from the level's gift pack. ReorderGifts then turns
 * those definitions into GiftItemMediator instances, sorts them by GetPredicateValue and parents
 * them under the grid. InitDialogTexts picks the header and description from wish mode, the target
 * friend and the daily free-gift allowance. _giftItems is created in Awake, so Init relies on
 * Awake having run; a selection closes the dialog and opens an OK confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.Dialog;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogSelectGiftMediator), "DialogSelectGift")]
public class DialogSelectGiftMediator : ViewBase
{
	[SerializeField]
	private UILabel FreeGiftsCountLabel;

	[SerializeField]
	private GameObject GiftItemPrefab;

	[SerializeField]
	private UIScrollView ScrollPanel;

	[SerializeField]
	private UIGrid GiftsTable;

	[SerializeField]
	private UIButton CloseButton;

	[SerializeField]
	private UIButton InfoButton;

	[SerializeField]
	private UILabel HeaderTitleLabel;

	/// <summary>
	/// Assigned at the end of each Init, after the items exist, and invoked from
	/// OnSelectButtonClicked with the gift and the item's forReal flag.
	/// </summary>
	private Action<GiftsDefinition.Gift, bool> _giftSelectedCallback;

	/// <summary>
	/// Stays null when the dialog is opened through the two-argument Init; IsFriendWish,
	/// GetPredicateValue and the free-gift text all treat null as "no friend".
	/// </summary>
	private FriendVO _targetFriend;

	/// <summary>
	/// Filled by AddGifts in pack order: real_balance first when the pack has real balance, then
	/// the unlocked gifts of each known group.
	/// </summary>
	private List<GiftsDefinition.Gift> giftDefs = new List<GiftsDefinition.Gift>();

	private string _selectGiftButtonText;

	private bool _openInWishMode;

	private List<GiftItemMediator> _giftItems;

	/// <summary>
	/// Set only in OnSelectButtonClicked, just before Close; InitDialogTexts reads it to choose the
	/// already-sent wish text.
	/// </summary>
	private bool _wishSent;

	/// <summary>
	/// Opens with no target friend, so the item setup and sort skip the friend-specific checks.
	/// </summary>
	public void Init(Action<GiftsDefinition.Gift, bool> giftSelectedCallback, string selectGiftButtonText)
	{
		Init(selectGiftButtonText);
		_openInWishMode = false;
		AddGifts(_openInWishMode);
		InitDialogTexts(_openInWishMode);
		_giftSelectedCallback = giftSelectedCallback;
		// Runs after the grid has been filled, so the scroll starts at the first sorted item;
		// dragging is turned off when every item fits.
		ScrollPanel.ResetPosition();
		ScrollPanel.disableDragIfFits = true;
	}

	public void Init(Action<GiftsDefinition.Gift, bool> giftSelectedCallback, FriendVO _friend, string selectGiftButtonText, bool forWish)
	{
		Init(selectGiftButtonText);
		_targetFriend = _friend;
		// Stored because OnSelectButtonClicked and OnInfoButtonClick run later and choose wish or
		// gift texts from it.
		_openInWishMode = forWish;
		AddGifts(_openInWishMode);
		InitDialogTexts(_openInWishMode);
		_giftSelectedCallback = giftSelectedCallback;
		ScrollPanel.ResetPosition();
		ScrollPanel.disableDragIfFits = true;
	}

	private void Init(string selectGiftButtonText)
	{
		// Shared first step of both public overloads, run before AddGifts and InitDialogTexts.
		Locator.Player.UpdateSentGifts();
		_selectGiftButtonText = selectGiftButtonText;
	}

	private void InitDialogTexts(bool _for_wish)
	{
		FreeGiftsCountLabel.text = GetNumericRemainingGiftsText(SharedLogicQuery.Instance.Player.GetFreeGiftsCount());
		bool canSendFreeGiftToday = Locator.Def.GiftsDefinition.CanSendFreeGiftToDay();
		if (!_for_wish)
		{
			HeaderTitleLabel.text = Locale.Instance.GetString("send_gift_dialog_title");
			// Free-gift text applies when today's allowance is not used up and either no friend is
			// targeted or this friend can get a free gift by time; if only the friend check fails,
			// gift_sent_to_friend is shown; otherwise all_free_gift_sent.
			if ((_targetFriend == null || _targetFriend.FriendInfo.CanSendFreeGiftByTime()) && canSendFreeGiftToday)
			{
				FreeGiftsCountLabel.text = Locale.Instance.GetString("gifts_request_dialog_real_description_new");
			}
			else if (canSendFreeGiftToday)
			{
				FreeGiftsCountLabel.text = Locale.Instance.GetString("gift_sent_to_friend");
			}
			else
			{
				FreeGiftsCountLabel.text = Locale.Instance.GetString("all_free_gift_sent");
			}
		}
		else
		{
			HeaderTitleLabel.text = Locale.Instance.GetString("send_wish");
			if (!_wishSent)
			{
				// Until a wish has been sent from this instance, the number of remaining wishes is
				// formatted into the send_wish_header string.
				int wishesLeft = SharedLogicQuery.Instance.Player.GetWishesLeft();
				FreeGiftsCountLabel.text = string.Format(Locale.Instance.GetString("send_wish_header"), wishesLeft);
			}
			else
			{
				FreeGiftsCountLabel.text = Locale.Instance.GetString("already_sent_wish_descrption");
			}
		}
	}

	private string GetNumericRemainingGiftsText(int _numGifts)
	{
		string text = Locale.Instance.GetString("free_gift_amount", _numGifts);
		text = Assets.Scripts.Common.LocalizationHelper.UpdateLocalizedStringForNumericValue(text, false, _numGifts);
		return Assets.Scripts.Common.LocalizationHelper.UpdateLocalizedStringForNumericValue(text, false, _numGifts);
	}

	private bool IsFriendWish(string _gift_id)
	{
		// Callers pass GiftItemType, not GiftId; the result is true only with a target friend
		// whose incoming wish is active and names that same type.
		if (_targetFriend == null)
		{
			return false;
		}
		FriendInfo friendInfo = _targetFriend.FriendInfo;
		if (friendInfo.IncomingWishActive() && friendInfo.IncomingWishGiftId == _gift_id)
		{
			return true;
		}
		return false;
	}

	private void AddGifts(bool forWish)
	{
		// The pack depends on the player's level; group keys with no entry in GiftsEssencesGroup
		// add nothing, and locked gifts are left out.
		GiftsDefinition.GiftPack giftPack = Locator.Def.GiftsDefinition.GetGiftPack(Locator.Player.Level);
		Dictionary<string, List<string>> giftsEssencesGroup = Locator.Def.GiftsDefinition.GiftsEssencesGroup;
		if (giftPack.RealBalance > 0)
		{
			GiftsDefinition.Gift item = Locator.Def.GiftsDefinition.Gifts["real_balance"];
			giftDefs.Add(item);
		}
		foreach (KeyValuePair<string, int> group in giftPack.Groups)
		{
			if (!giftsEssencesGroup.ContainsKey(group.Key))
			{
				continue;
			}
			List<string> giftIds = giftsEssencesGroup[group.Key];
			foreach (string giftId in giftIds)
			{
				GiftsDefinition.Gift gift = Locator.Def.GiftsDefinition.Gifts[giftId];
				if (!gift.Locked)
				{
					giftDefs.Add(gift);
				}
			}
		}
		ReorderGifts(forWish);
	}

	private void ReorderGifts(bool forWish)
	{
		// Lookup from essence type id to definition, used both to filter gifts below and as the
		// tiebreak in the sort.
		Dictionary<string, EssenceDefinition> essences = Locator.Def.Resources.EnumerateEssences().ToDictionary((EssenceDefinition def) => def.TypeId);
		// Keeps the first habitat for each element type; only key presence is checked below.
		Dictionary<int, HabitatDefinition> firstHabitatByElement = (from h in Locator.Def.Habitats
			group h by h.ElementType).ToDictionary((IGrouping<int, HabitatDefinition> g) => g.Key, (IGrouping<int, HabitatDefinition> g) => g.First());
		int itemNumber = 1;
		foreach (GiftsDefinition.Gift giftDef in giftDefs)
		{
			EssenceDefinition essenceDefinition = null;
			// Gifts whose item type is not an essence are always kept; an essence gift is skipped
			// when no habitat shares its Elements value.
			if (essences.ContainsKey(giftDef.GiftItemType))
			{
				essenceDefinition = essences[giftDef.GiftItemType];
				if (!firstHabitatByElement.ContainsKey(essenceDefinition.Elements))
				{
					continue;
				}
			}
			// A gift shows as the friend's wish only when sending a regular gift, never while the
			// dialog itself is choosing a wish.
			bool isWishMode = IsFriendWish(giftDef.GiftItemType) && !forWish;
			GiftItemMediator giftItem = UnityEngine.Object.Instantiate(GiftItemPrefab).GetComponent<GiftItemMediator>();
			giftItem.InitForSelect(giftDef, _targetFriend, isWishMode, OnSelectButtonClicked, _selectGiftButtonText, forWish);
			giftItem.TryBlockToGift(false);
			_giftItems.Add(giftItem);
		}
		// Sorts ascending by GetPredicateValue. On ties between two essence gifts, the higher
		// needed level comes first: for levels 5 and 3, 3.CompareTo(5) is -1, so the level-5 gift
		// leads. When both need level 1, the higher Elements value leads. Ties involving a
		// non-essence gift compare equal, and List.Sort is unstable, so their order is not fixed.
		_giftItems.Sort(delegate(GiftItemMediator a, GiftItemMediator b)
		{
			int predicateA = GetPredicateValue(a);
			int predicateB = GetPredicateValue(b);
			int comparison = predicateA.CompareTo(predicateB);
			if (comparison == 0)
			{
				if (!essences.ContainsKey(a.GiftItemType) || !essences.ContainsKey(b.GiftItemType))
				{
					return 0;
				}
				EssenceDefinition essenceA = essences[a.GiftItemType];
				EssenceDefinition essenceB = essences[b.GiftItemType];
				int neededLevelA = Locator.Def.GiftsDefinition.GetNeededPlayerLevelByGiftItemType(a.GiftDef, true);
				int neededLevelB = Locator.Def.GiftsDefinition.GetNeededPlayerLevelByGiftItemType(b.GiftDef, true);
				comparison = ((neededLevelA != 1 || neededLevelB != 1) ? neededLevelB.CompareTo(neededLevelA) : essenceB.Elements.CompareTo(essenceA.Elements));
			}
			return comparison;
		});
		// Runs over the sorted list; itemNumber gets a zero prefix below 10, so the 3rd item is
		// named 03_item and the 12th 12_item, and alphabetical name order matches list order up to
		// 99 items.
		for (int i = 0; i < _giftItems.Count; i++)
		{
			GiftItemMediator giftItemMediator = _giftItems[i];
			Transform transform = giftItemMediator.transform;
			// Setting transform.parent keeps the world placement, so local position, rotation and
			// scale are reset right after to sit at the grid's origin.
			transform.parent = GiftsTable.gameObject.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			// The item takes the grid's layer so it is drawn with the rest of the grid.
			giftItemMediator.gameObject.layer = GiftsTable.gameObject.layer;
			string numberText = ((itemNumber >= 10) ? itemNumber.ToString() : ("0" + itemNumber));
			giftItemMediator.gameObject.name = numberText + "_item";
			itemNumber++;
		}
	}

	/// <summary>
	/// Lower values sort first: 1 for a friend's wish whose item is not in wish mode, 2 for
	/// unblocked real_balance, 3 for an unblocked gift the target friend can receive, 5 for a gift
	/// above the player's level, 6 for blocked, 7 for the rest and 8 for blocked real_balance.
	/// Checks run in this order, so a blocked gift the friend could receive falls to 5 or 6.
	/// </summary>
	private int GetPredicateValue(GiftItemMediator gift)
	{
		if (IsFriendWish(gift.GiftItemType) && !gift.IsWishMode)
		{
			return 1;
		}
		if (gift.GiftId == "real_balance")
		{
			return ((!gift.isBlocked) ? 2 : 8);
		}
		if (_targetFriend != null && Locator.Def.GiftsDefinition.CanReceivedBy(_targetFriend, gift.GiftDef) && !gift.isBlocked)
		{
			return 3;
		}
		if (Locator.Player.Level < gift.GiftDef.MinGiftLevelToUnlock)
		{
			return 5;
		}
		if (gift.isBlocked)
		{
			return 6;
		}
		return 7;
	}

	private void Awake()
	{
		// Handlers added here are removed in OnDispose.
		EventDelegate.Add(CloseButton.onClick, OnCloseButtonClick);
		EventDelegate.Add(InfoButton.onClick, OnInfoButtonClick);
		_giftItems = new List<GiftItemMediator>();
	}

	public override ViewType ViewType => ViewType.Dialog;

	protected override void OnDispose()
	{
		base.OnDispose();
		EventDelegate.Remove(CloseButton.onClick, OnCloseButtonClick);
		EventDelegate.Remove(InfoButton.onClick, OnInfoButtonClick);
	}

	private void OnSelectButtonClicked(GiftsDefinition.Gift giftDef, bool forReal)
	{
		// The callback runs before Close in both modes; each mode then shows its own OK dialog
		// with sent texts.
		_giftSelectedCallback(giftDef, forReal);
		if (!_openInWishMode)
		{
			Close();
			GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Instance.GetString("send_gift"), Locale.Instance.GetString("gift_sent_to_friend"), "close", true);
		}
		else
		{
			_wishSent = true;
			Close();
			GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Instance.GetString("send_wish"), Locale.Instance.GetString("wish_sent_to_friend"), "close", true);
		}
	}

	private void OnInfoButtonClick()
	{
		// Title and description keys follow the mode chosen at Init.
		string titleKey = (_openInWishMode ? "send_wish" : "send_gift_dialog_title");
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init(_openInWishMode ? "wish_gift_dialog_description" : "gifts_helper_dialog_text", titleKey);
	}

	private void OnCloseButtonClick()
	{
		Close();
	}
}
