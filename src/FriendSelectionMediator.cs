/*
 * Lets the player pick friends for gifts or wishes from two vertical carousels, one for unselected
 * and one for selected friends, moving each item between two lists as it is toggled. Init must run
 * first: it builds both carousels, keeps the friend list and applies an empty search. The
 * unselected carousel is filtered by a case-insensitive substring search. UpdateFriendsItemsState
 * sets each unselected item's disabled state from the tab, the chosen gift, friend cooldowns and
 * the selection cap. Each tab's selection is saved and restored across tab switches. Resorting
 * after a state update is put off until FixedUpdate through needUpdateList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendSelectionMediator : ViewBaseForViewModel<FriendSelectionViewModel>, ICarouselItemFactory<FriendSelectionElementMediator.ItemData>
{
	/// <summary>
	/// Absolute cap on selections; both Init overloads and the tab switch clamp the live limit to
	/// it.
	/// </summary>
	private const int MAX_SELECTABLE_FRIENDS = 50;

	public UIInput searchInput;

	public UIButton clearSearchButton;

	public GameObject elementPrefab;

	private CarouselHandler<FriendSelectionElementMediator.ItemData> mUnselectedCarousel;

	private CarouselHandler<FriendSelectionElementMediator.ItemData> mSelectedCarousel;

	private List<FriendSelectionElementMediator.ItemData> mUnselectedUsers;

	private List<FriendSelectionElementMediator.ItemData> mSelectedUsers;

	/// <summary>
	/// The limit in force, checked when selecting and when marking items maxSelected.
	/// </summary>
	private int mMaxSelectableFriends;

	/// <summary>
	/// Remembers whether the last applied search was empty so repeated empty change events skip
	/// refiltering.
	/// </summary>
	private bool mIsSearchEmpty = true;

    [SerializeField]
    private UILabel mPlayerNotFoundLabel;

    /// <summary>
    /// Snapshots of each tab's selection, written by SaveSelectedLists and consumed, then cleared,
    /// by TryResumeList.
    /// </summary>
    private List<FriendSelectionElementMediator.ItemData> giftsSelectedList;
    private List<FriendSelectionElementMediator.ItemData> wishesSelectedList;

    /// <summary>
    /// The gift and tab are remembered so every toggle in OnElementSelected can recompute item
    /// states with the same context.
    /// </summary>
    private GiftsDefinition.Gift mGiftDef;
    private bool isWishTab;

    /// <summary>
    /// Set after item states change; FixedUpdate resorts the unselected carousel once and clears
    /// it.
    /// </summary>
    private bool needUpdateList = false;

    public UIScrollView unselectedPanel;

    public UIGrid unselectedGrid;

    public ScrollBarWithBtnMediator unselectedScrollBar;

    public UIScrollView selectedPanel;

    public UIGrid selectedGrid;

    public ScrollBarWithBtnMediator selectedScrollBar;

    public override ViewType ViewType
    {
        get
        {
            return ViewType.ChildComponent;
        }
    }

    public event Action OnSelectionChanged;

    public void Init(List<FriendSelectionElementMediator.ItemData> _friends)
    {
        // Without a mode the cap is just 50 and no disabled states are computed.
        this.mMaxSelectableFriends = MAX_SELECTABLE_FRIENDS;
        this.ContinueInit(_friends);
    }

    public void Init(List<FriendSelectionElementMediator.ItemData> _friends, bool inWishes)
    {
        // Example: 3 wishes left gives min(3, 50) = 3, while 80 free gifts left gives 50.
        this.mMaxSelectableFriends = Math.Min(this.GetMaxFriendsToSelect(inWishes), MAX_SELECTABLE_FRIENDS);
        this.ContinueInit(_friends);
        this.UpdateFriendsItemsState(inWishes);
    }

    private void ContinueInit(List<FriendSelectionElementMediator.ItemData> _friends)
    {
        // Both carousels are set up the same way and sort by ordinal user name, so upper case
        // comes first: "Zed" sorts before "amy".
        this.mUnselectedCarousel = new CarouselHandler<FriendSelectionElementMediator.ItemData>(this.unselectedPanel, this.unselectedGrid, this, false, true);
        this.mUnselectedCarousel.ReverseDirection = true;
        this.mUnselectedCarousel.ScrollType = ScrollType.Vertical;
        this.mUnselectedCarousel.AlignIfFits = CarouselAlign.START;
        this.unselectedScrollBar.Init(this.mUnselectedCarousel);
        this.mUnselectedCarousel.SortMethod = ((FriendSelectionElementMediator.ItemData a1, FriendSelectionElementMediator.ItemData a2) => string.Compare(a1.user.UserName, a2.user.UserName, StringComparison.Ordinal));
        this.mSelectedCarousel = new CarouselHandler<FriendSelectionElementMediator.ItemData>(this.selectedPanel, this.selectedGrid, this, false, true);
        this.mSelectedCarousel.ReverseDirection = true;
        this.mSelectedCarousel.ScrollType = ScrollType.Vertical;
        this.mSelectedCarousel.AlignIfFits = CarouselAlign.START;
        this.selectedScrollBar.Init(this.mSelectedCarousel);

        this.mSelectedCarousel.SortMethod = ((FriendSelectionElementMediator.ItemData a1, FriendSelectionElementMediator.ItemData a2) => string.Compare(a1.user.UserName, a2.user.UserName, StringComparison.Ordinal));

        // The caller's list object is kept, not copied, so later moves between lists change that
        // list too.
        this.mUnselectedUsers = _friends;
        this.mSelectedUsers = new List<FriendSelectionElementMediator.ItemData>();
        this.Events.Map(this.searchInput.onChange, new EventDelegate.Callback(this.OnSearchChange));
        this.Events.Map(this.clearSearchButton.onClick, new EventDelegate.Callback(this.OnClearSearchClick));
        // The selected side starts empty, and an empty search puts every friend into the
        // unselected carousel.
        this.mSelectedCarousel.SetItems(new FriendSelectionElementMediator.ItemData[0], true);
        this.ApplySearch(string.Empty);
        this.mSelectedCarousel.ResortItems();
        this.mUnselectedCarousel.ResortItems();
    }

    protected override void OnDispose()
    {
        this.Events.UnmapAll();
    }

    private void OnClearSearchClick()
    {
        // Only the input text is reset; the list is refiltered through OnSearchChange.
        this.searchInput.value = string.Empty;
    }

    private void OnSearchChange()
    {
        bool isSearchEmpty = string.IsNullOrEmpty(this.searchInput.value);
        // Refilters unless both the new and the previous value are empty: typing "a" then erasing
        // it refilters twice, while further empty changes are ignored.
        if (!(isSearchEmpty && this.mIsSearchEmpty))
        {
            this.mIsSearchEmpty = isSearchEmpty;
            this.ApplySearch(this.searchInput.value);
        }
    }

    public void UpdateFriendsBySelectedGift(GiftsDefinition.Gift _giftDef, bool inWishes)
    {
        isWishTab = inWishes;
        mGiftDef = _giftDef;

        // A new gift drops the current selection first: every selected friend goes back and all
        // disabled states are cleared before they are recomputed.
        ResetLists();
        UpdateFriendsItemsState(inWishes, _giftDef);
    }

    public void UpdateFriendsBySelectedTab(bool isWishes)
    {
        isWishTab = isWishes;
        // The steps must stay in this order: the cap for the new tab is set, the tab being left
        // (the opposite of isWishes) is saved, and the selection is reset. Only then is the new
        // tab's saved selection restored and the states recomputed. Switching to wishes saves into
        // giftsSelectedList and restores wishesSelectedList.
        mMaxSelectableFriends = Math.Min(GetMaxFriendsToSelect(isWishes), MAX_SELECTABLE_FRIENDS);

        SaveSelectedLists(!isWishes);
        ResetLists();
        TryResumeList(isWishes);
        UpdateFriendsItemsState(isWishes, mGiftDef);
    }

    private void UpdateFriendsItemsState(bool inWishes, GiftsDefinition.Gift _giftDef = null)
    {
        // An early return here also skips setting needUpdateList, so no resort is queued.
        if (ViewModel.Friends == null)
            return;

        if (Locator.Player == null)
            return;

        FriendVO friendVO = null;

        // Only unselected items get a state; selected ones keep whatever they had.
        foreach (var item in mUnselectedUsers)
        {
            // Without a gift, friendVO stays null for every item, so the receivability checks
            // below never run.
            if (_giftDef != null)
                friendVO = GetFriendVO(item, _giftDef);

            // Gift tab priority: cooldown first, then the single-recipient rule, then whether the
            // friend can receive the gift, then the cap; an item passing all of these is enabled.
            if (!inWishes)
            {
                // When no gifts remain, every friend is disabled: waiting if on cooldown,
                // otherwise unavailable.
                if (Locator.Player.TotalGiftsRemaining != 0)
                {
                    item.isForWishes = inWishes;

                    if (isWaiting(item, inWishes))
                    {
                        item.disabled = new FriendSelectionElementMediator.DisabledType
                        {
                            Reason = Locale.Instance.GetString("web_send_gift_unavailable_hint",
                                ToolHelper.StringifyTime(RemainingTime(item, inWishes), ToolHelper.SHORT_TIME_SCHEMA, 2)),
                            Type = FriendSelectionElementMediator.DisabledType.type.waiting
                        };
                    }

                    else if (_giftDef != null && _giftDef.GiftItemType != "real_balance"
                        && mSelectedUsers.Count >= 1)
                    {
                        // A gift whose item type is not "real_balance" allows one recipient, so
                        // once anyone is selected every other friend is marked cantReceive with no
                        // reason text.
                        item.disabled = new FriendSelectionElementMediator.DisabledType
                        {
                            Reason = string.Empty,
                            Type = FriendSelectionElementMediator.DisabledType.type.cantReceive
                        };
                    }

                    else if (friendVO != null && !Locator.Def.GiftsDefinition.CanReceivedBy(friendVO, _giftDef))
                    {
                        // An existing disabled state is kept here, so this reason only fills an
                        // empty slot.
                        if (item.disabled == null)
                        {
                            item.disabled = new FriendSelectionElementMediator.DisabledType
                            {
                                Reason = string.Format(Locale.Instance.GetString("web_send_gift_no_gifts_cantsend"), Locator.Def.GiftsDefinition.GetNeededPlayerLevelByGiftItemType(_giftDef, false)),
                                Type = FriendSelectionElementMediator.DisabledType.type.cantReceive
                            };
                        }
                    }
                    else
                    {
                        // Example: with a cap of 3 and 3 selected, every enabled friend gets
                        // maxSelected; deselecting one reruns this pass and clears it.
                        if (mSelectedUsers.Count >= mMaxSelectableFriends)
                        {
                            item.disabled = new FriendSelectionElementMediator.DisabledType
                            {
                                Type = FriendSelectionElementMediator.DisabledType.type.maxSelected,
                                Reason = Locale.Instance.GetString("web_friend_selection_max_selected")
                            };
                        }
                        else
                        {
                            item.disabled = null;
                        }
                    }
                }
                else
                {
                    item.isForWishes = inWishes;

                    if (!isWaiting(item, inWishes))
                    {
                        item.disabled = new FriendSelectionElementMediator.DisabledType
                        {
                            Reason = Locale.Instance.GetString("web_send_gift_no_gifts_remaining"),
                            Type = FriendSelectionElementMediator.DisabledType.type.unavailable
                        };
                    }
                    else
                    {
                        item.disabled = new FriendSelectionElementMediator.DisabledType
                        {
                            Reason = Locale.Instance.GetString("web_send_gift_unavailable_hint",
                                ToolHelper.StringifyTime(RemainingTime(item, inWishes), ToolHelper.SHORT_TIME_SCHEMA, 2)),
                            Type = FriendSelectionElementMediator.DisabledType.type.waiting
                        };
                    }
                }
            }
            else
            {
                // The wish tab only ever sets states and never clears them, so an earlier state
                // stays until ResetLists sets it to null.
                item.isForWishes = inWishes;
                if (isWaiting(item, inWishes))
                {
                    item.disabled = new FriendSelectionElementMediator.DisabledType
                    {
                        Reason = Locale.Instance.GetString("web_send_gift_unavailable_hint",
                                ToolHelper.StringifyTime(RemainingTime(item, inWishes), ToolHelper.SHORT_TIME_SCHEMA, 2)),
                        Type = FriendSelectionElementMediator.DisabledType.type.waiting
                    };
                }

                else if (friendVO != null && !Locator.Def.GiftsDefinition.CanReceivedBy(friendVO, _giftDef)
                    && item.disabled == null)
                {
                    item.disabled = new FriendSelectionElementMediator.DisabledType
                    {
                        Reason = string.Format(Locale.Instance.GetString("web_send_gift_no_gifts_cantsend"), Locator.Def.GiftsDefinition.GetNeededPlayerLevelByGiftItemType(_giftDef, false)),
                        Type = FriendSelectionElementMediator.DisabledType.type.cantReceive
                    };
                }
            }
        }

        needUpdateList = true;
    }

    private FriendVO GetFriendVO(FriendSelectionElementMediator.ItemData _friend, GiftsDefinition.Gift _giftDef)
    {
        // Matches by user id against the view model's friends, a linear search for each item.
        var userInfo = ViewModel.Friends.Values.FirstOrDefault(_info => _info.UserId == _friend.user.UserId);

        if (userInfo == null)
        {
            // A friend missing from that dictionary gets a fresh UserInfo whose level is the
            // gift's minimum send level.
            userInfo = new global::UserInfo();
            userInfo.Level = _giftDef.MinGiftLevelToSend;
        }

        var fr = new FriendVO
        {
            Type = FriendType.Friend,
            UserInfo = userInfo,
            FriendInfo = Locator.Player.GetFriendInfo(_friend.user.UserId),
            PlayerModel = Locator.Player,
            Substate = FriendState.Substate.Default
        };
        return fr;
    }

    private int GetMaxFriendsToSelect(bool inWishes)
    {
        // Remaining wishes on the wish tab and remaining free gifts otherwise, both from the
        // shared logic's player.
        return inWishes ? SharedLogicQuery.Instance.Player.GetWishesLeft() : SharedLogicQuery.Instance.Player.GetFreeGiftsLeft();
    }

    private bool isWaiting(FriendSelectionElementMediator.ItemData friend, bool inWishes)
    {
        var isWaiting = false;

        // Any positive remaining time counts as waiting; zero means ready.
        isWaiting = RemainingTime(friend, inWishes) > 0;

        return isWaiting;
    }

    private long RemainingTime(FriendSelectionElementMediator.ItemData friend, bool inWishes)
    {
        var remainingTime = (long)0;

        // Without friend info the time stays 0, so such a friend is never shown as waiting.
        var friendInfo = Locator.Player.GetFriendInfo(friend.user.UserId);
        if (friendInfo != null)
        {
            remainingTime = inWishes ? friendInfo.TimeTillNextWish() : friendInfo.TimeTillNextGift();
        }

        return remainingTime;
    }

    public void SaveSelectedLists(bool forWishes)
    {
        if (forWishes)
        {
            // ToList takes a copy, so later changes to mSelectedUsers leave the snapshot alone.
            wishesSelectedList = mSelectedUsers.ToList();
        }
        else
        {
            giftsSelectedList = mSelectedUsers.ToList();
        }
    }

    public void ResetLists()
    {
        // Each selected item goes back to the unselected list but reappears in the carousel only
        // if it matches the current search; otherwise it stays hidden until the search changes.
        foreach (var item in mSelectedUsers)
        {
            item.selected = false;
            mUnselectedUsers.Add(item);
            mSelectedCarousel.Remove(item);
            if (IsUserInSearchResults((item).user, searchInput.value))
                mUnselectedCarousel.AddAt(0, item);
        }

        // Disabled states are cleared for everyone, ready for the next UpdateFriendsItemsState.
        foreach (var item in mUnselectedUsers)
        {
            item.disabled = null;
        }

        // Cleared after the loop because the list cannot change while it is being enumerated.
        mSelectedUsers.Clear();
        if (OnSelectionChanged != null)
        {
            OnSelectionChanged();
        }
    }

    public void TryResumeList(bool forWishes)
    {
        // Moves every saved item into the selected side without checking the cap or disabled
        // states, then empties the snapshot so it is restored only once.
        var tempSelectedList = forWishes ? wishesSelectedList : giftsSelectedList;
        if (tempSelectedList != null)
        {
            foreach (var item in tempSelectedList)
            {
                item.selected = true;
                mSelectedUsers.Add(item);
                mUnselectedUsers.Remove(item);
                mUnselectedCarousel.Remove(item);
                mSelectedCarousel.AddAt(0, item);
            }
            tempSelectedList.Clear();
        }
    }

    private bool IsUserInSearchResults(UserInfo _user, string _searchString)
    {
        // An empty or null query matches everyone.
        if (string.IsNullOrEmpty(_searchString))
        {
            return true;
        }

        var userNameInLower = _user.UserName.ToLower();
        var queryInLower = _searchString.ToLower();

        // Lower-cased substring match: "Ann" matches "joanna".
        return userNameInLower.Contains(queryInLower);
    }

    private void ApplySearch(string _value)
    {
        List<FriendSelectionElementMediator.ItemData> list = new List<FriendSelectionElementMediator.ItemData>();
        foreach (FriendSelectionElementMediator.ItemData current in this.mUnselectedUsers)
        {
            if (this.IsUserInSearchResults(current.user, _value))
            {
                list.Add(current);
            }
        }

        if (mPlayerNotFoundLabel != null)
        {
            // The not-found label shows only when a non-empty query matches nobody.
            NGUITools.SetActive(mPlayerNotFoundLabel.gameObject, list.Count == 0 && !string.IsNullOrEmpty(_value));
        }

        // The carousel is rebuilt from the filtered list and scrolled back to its first element.
        this.mUnselectedCarousel.SetItems(list.ToArray(), true);
        this.mUnselectedCarousel.GotoElement(0, 0f, 0f);
    }

    public List<UserInfo> GetSelectedOrRandomUsers()
    {
        List<FriendSelectionElementMediator.ItemData> itemData;

        // With a selection, the selected users are returned in list order.
        if (mSelectedUsers.Count > 0)
        {
            itemData = mSelectedUsers;
        }
        else
        {
            var rnd = new System.Random();

            var tempData = new List<FriendSelectionElementMediator.ItemData>();

            foreach (var item in mUnselectedUsers)
            {
                if (item.disabled == null)
                    tempData.Add(item);
            }

            // Ordering by random keys shuffles the enabled friends, and Take keeps at most the
            // cap: 10 enabled with a cap of 3 gives 3 random friends, and none enabled gives an
            // empty list.
            itemData = tempData.OrderBy(_ => rnd.Next()).Take(mMaxSelectableFriends).ToList();
        }

        return itemData.Select(_item => _item.user).ToList();
    }

    public ICarouselItem<FriendSelectionElementMediator.ItemData> CreateElementMediator(GameObject _parent, FriendSelectionElementMediator.ItemData item, GameObject _prefab = null)
    {
        // The element is always built from elementPrefab; the _prefab argument is not used.
        GameObject elementObject = NGUITools.AddChild(_parent, elementPrefab);
        FriendSelectionElementMediator selectionElement = elementObject.GetComponent<FriendSelectionElementMediator>();
        // Each element reports clicks through OnElementSelected, which toggles its item.
        selectionElement.Selected += OnElementSelected;
        return selectionElement;
    }

    private void FixedUpdate()
    {
        // Runs at most one resort per fixed step, however many state updates happened since.
        if (needUpdateList)
        {
            needUpdateList = false;
            mUnselectedCarousel.ResortItems();
        }
    }

    public void SelectFriend(Guilds.Models.UserId friendId)
    {
        // Only unselected friends are looked up, so this can select a friend but never deselects
        // one.
        var item = mUnselectedUsers.Find(x => x.user.UserId == friendId);
        if (item != null)
        {
            OnElementSelected(item);
        }
    }

    private void OnElementSelected(FriendSelectionElementMediator.ItemData _element)
    {
        // A selected item returns to the unselected list and reappears in its carousel only if it
        // matches the current search.
        if (_element.selected)
        {
            _element.selected = false;
            mSelectedUsers.Remove(_element);
            mUnselectedUsers.Add(_element);
            mSelectedCarousel.Remove(_element);
            if (IsUserInSearchResults((_element).user, searchInput.value))
                mUnselectedCarousel.AddAt(0, _element);
        }
        else if (this.mSelectedUsers.Count < this.mMaxSelectableFriends)
        {
            _element.selected = true;
            mUnselectedUsers.Remove(_element);
            this.mSelectedUsers.Add(_element);
            mUnselectedCarousel.Remove(_element);
            mSelectedCarousel.AddAt(0, _element);
        }

        if (OnSelectionChanged != null)
        {
            OnSelectionChanged();
        }

        // States are recomputed after every toggle so the cap and single-recipient rules follow
        // the new count.
        UpdateFriendsItemsState(isWishTab, mGiftDef);
    }

    public bool HasSelectedFriends
    {
        get
        {
            // False before Init, while the selected list is still null.
            return mSelectedUsers != null && mSelectedUsers.Count > 0;
        }
    }
}
