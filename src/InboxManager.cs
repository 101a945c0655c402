/*
 * Builds the flat list of inbox rows from one InboxGroup per GroupId, covering unconfirmed new
 * friends, received gifts and incoming wishes. OnContainerSet creates the groups and subscribes to
 * player, social and tutorial events. The first friends update runs a full Refresh and marks the
 * manager initialized, and after that, gift changes and tutorial ends also refresh it. Each Update
 * step replaces a group's DataProvider and marks it dirty. UpdateItems then sizes each group's
 * visible slice, rebuilds the dirty groups, and joins header, items and button into Items before
 * raising OnItemsChanged.
 */
using Guilds.Models;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

public class InboxManager : ServiceBase, IInboxManager
{
    #region Constants
    /// <summary>
    /// Groups are only trimmed when the total across all groups exceeds this, that is from 11 items
    /// up.
    /// </summary>
    private const int MIN_ITEMS_TO_COLLAPSE_GROUPS = 10;
    /// <summary>
    /// In a trimming inbox, only groups with more than this many items (5 or more) are cut down.
    /// </summary>
    private const int MIN_ITEMS_TO_COLLAPSE_GROUP = 4;
    /// <summary>
    /// This is the least a trimmed group shows, and exactly what it shows right after Refresh.
    /// </summary>
    private const int NUM_ITEMS_TO_SHOW_WHEN_COLLAPSED = 2;
    #endregion

    #region Private Vars
    private List<InboxGroup> _groups;

    private List<FriendInfo> _notConfirmedFriends;

    /// <summary>
    /// This is true only during Refresh's UpdateItems call, so trimmed groups fall back to two rows
    /// instead of keeping the count the user opened them to.
    /// </summary>
    private bool defaultNumShowedItems = false;
    #endregion

    #region Events
    public event Action OnItemsChanged;
    #endregion

    #region Public Properties
    public Action OnInitialized { get; set; }

    public InboxData[] Items { get; private set; }

    public bool IsEmpty { get { return Items == null || Items.Length == 0; } }

    public bool IsInitialized { get; private set; }
    #endregion

    #region Public Methods
    public override void OnContainerSet()
    {
        base.OnContainerSet();
        IsInitialized = false;
        _notConfirmedFriends = new List<FriendInfo>();
        _groups = new List<InboxGroup>();

        // Later lookups use _groups[(int)id], which lines up only while GroupId values run 0, 1, 2
        // and so on without gaps.
        foreach (GroupId id in Enum.GetValues(typeof(GroupId)))
            _groups.Add(new InboxGroup(id, Use<IDataCenter>()));

        IPlayerModel model = Use<IDataCenter>().PlayerModel;
        model.OnReceivedGiftChanged += OnGiftsChanged;
        model.OnFreeGiftsChanged += OnGiftsChanged;
        model.OnLastFreeGiftTimeChanged += OnFriendGiftsChanged;
        model.OnIncomingWishTimeChanged += OnFriendGiftsChanged;

        Use<ISocialManager>().OnFriendsUpdate += OnFriendsUpdate;
        Use<IDataCenter>().TutorialModel.OnTutorialActivityChange += OnTutorialActivityChange;
    }

    private void OnTutorialActivityChange(bool _tutorialIsActive)
    {
        // A refresh happens when a tutorial ends, but only once the first friends update has
        // initialized the inbox.
        if (!_tutorialIsActive && IsInitialized)
            Refresh();
    }

    private void OnFriendsUpdate()
    {
        // Every friends update rebuilds everything. Only the first one after OnContainerSet sets
        // IsInitialized and fires OnInitialized.
        Refresh();
        if (IsInitialized)
            return;
        IsInitialized = true;
        if (OnInitialized != null)
            OnInitialized();
    }

    private void UpdateNewPlayers()
    {
        // Only friends who are playing count. Confirmed ones are skipped, and each unconfirmed one
        // is both watched for OnConfirm and listed as a UserInfo.
        IEnumerable<UserInfo> playingFriends = Use<ISocialUser>().Friends.Values.Where(user => user.IsPlayingGame);
        InboxGroup group = _groups[(int)GroupId.new_players];
        List<object> newFriends = new List<object>();
        foreach (UserInfo user in playingFriends)
        {
            FriendInfo friendInfo = Use<IDataCenter>().PlayerModel.GetFriendInfo(user.UserId);

            if (friendInfo.Confirmed)
                continue;

            AddNewFriend(friendInfo);
            newFriends.Add(user);
        }
        group.DataProvider = newFriends;
        group.IsDirty = true;
    }

    private void AddNewFriend([NotNull] FriendInfo friendInfo)
    {
        // The Contains check stops repeated refreshes from subscribing OnConfirmNewFriend twice to
        // one FriendInfo.
        if (_notConfirmedFriends.Contains(friendInfo))
            return;
        friendInfo.OnConfirm += OnConfirmNewFriend;
        _notConfirmedFriends.Add(friendInfo);
    }

    private void RemoveNewFriend([NotNull] FriendInfo friendInfo)
    {
        friendInfo.OnConfirm -= OnConfirmNewFriend;
        _notConfirmedFriends.Remove(friendInfo);
    }

    private void OnConfirmNewFriend([NotNull] FriendInfo friendInfo)
    {
        RemoveNewFriend(friendInfo);

        InboxGroup group = _groups[(int)GroupId.new_players];
        // This removes only the first matching user and breaks right after RemoveAt, so the cached
        // count is never used on the shortened list.
        for (int i = 0, count = group.DataProvider.Count; i < count; ++i)
        {
            UserInfo user = group.DataProvider[i] as UserInfo;
            if (user == null || user.UserId != friendInfo.UserId) continue;
            group.DataProvider.RemoveAt(i);
            group.IsDirty = true;
            break;
        }

        UpdateItems();
    }

    private void UpdateFriendInvites()
    {
    }

    private void UpdateGifts()
    {
        // ToList makes a new list, so RemoveItem later removes gifts from this list and not from
        // UnusedGifts.
        List<object> gifts = Use<IDataCenter>().PlayerModel.UnusedGifts.Cast<object>().ToList();
        InboxGroup group = _groups[(int)GroupId.received_gifts];
        group.DataProvider = gifts;
        group.IsDirty = true;
    }

    private void UpdateWishes()
    {
        InboxGroup group = _groups[(int)GroupId.received_wishes];
        // A wish row is the FriendInfo itself, and it is kept only while IncomingWishActive is
        // true.
        List<object> wishes = Use<IDataCenter>().PlayerModel.FriendInfos.Where(p => p.Value.IncomingWishActive()).Select(p => p.Value).Cast<object>().ToList();
        group.DataProvider = wishes;
        group.IsDirty = true;
    }

    private void OnGiftsChanged()
    {
        // Gift events before initialization are ignored, because the first friends update's
        // Refresh reads the current state anyway.
        if (!IsInitialized)
            return;
        UpdateGifts();
        UpdateWishes();

        UpdateItems();
    }

    public void Refresh()
    {
        UpdateNewPlayers();
        UpdateFriendInvites();

        UpdateGifts();
        UpdateWishes();

        defaultNumShowedItems = true;
        UpdateItems();
        defaultNumShowedItems = false;
    }

	public void RemoveItem(InboxData item)
	{
		InboxGroup group = item.Group;
		// Received-gift rows are removed by their Gift, and rows of every other group by their
		// Sender.
		if(group.Id == GroupId.received_gifts)
			group.DataProvider.Remove(item.Gift);
		else
			group.DataProvider.Remove(item.Sender);
		group.IsDirty = true;
		UpdateItems();
	}

    private void UpdateItems()
    {
        // The total counts hidden items too, and it is also passed to ShowReceivedGiftsNumber.
        int totalNum = _groups.Sum(g => g.NumItems);
        bool collapseGroups = totalNum > MIN_ITEMS_TO_COLLAPSE_GROUPS;

        List<InboxData> datas = new List<InboxData>();
        foreach (InboxGroup group in _groups)
        {
            if (group.IsEmpty) continue;

            UpdateBlock(group, collapseGroups);

            datas.Add(group.Header);
            datas.AddRange(group.Items);
            if (group.Button != null)
                datas.Add(group.Button);
        }

        Items = datas.ToArray();
        IFrameFacebookProvider.Instance.ShowReceivedGiftsNumber((uint)totalNum);

        if (OnItemsChanged != null)
            OnItemsChanged();
    }

    private void UpdateBlock(InboxGroup group, bool collapseGroups)
    {
        // Example with 12 items overall and a group of 7 showing 5: outside Refresh it keeps
        // max(2,5)=5 and then min(5,7)=5, while during Refresh it drops to 2. A group of 4 is
        // never trimmed, and with 10 or fewer items overall every group shows all its items.
        int numItems = group.NumItems;
        bool needCollapse = collapseGroups && numItems > MIN_ITEMS_TO_COLLAPSE_GROUP;
        int numToShow = defaultNumShowedItems ? NUM_ITEMS_TO_SHOW_WHEN_COLLAPSED : Math.Max(NUM_ITEMS_TO_SHOW_WHEN_COLLAPSED, group.NumItemsToShow);
        numToShow = needCollapse ? Math.Min(numToShow, numItems) : numItems;

        if (group.NumItemsToShow != numToShow)
        {
            group.NumItemsToShow = numToShow;
            group.IsDirty = true;
        }

        // A group is rebuilt only when its data changed or its visible count changed.
        if (group.IsDirty)
            group.UpdateItems(Use<IServiceContainer>());
    }

    public void OpenNextItems(InboxGroup group, int numToOpen)
    {
        // The count is capped at the group size, so 7 items with 5 shown and 3 more opened gives
        // 7.
        group.NumItemsToShow = Math.Min(group.NumItems, group.NumItemsToShow + numToOpen);
        group.IsDirty = true;
        UpdateItems();
    }
    #endregion

    #region Privates
    private void OnFriendGiftsChanged(UserId friendId)
    {
        // The changed friend's id is ignored, and all gifts and wishes are updated again.
        OnGiftsChanged();
    }
    #endregion
}
