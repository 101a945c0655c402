using System.Collections.Generic;
using System.Linq;
using Guilds.Models;

/// <summary>
/// One block of the inbox (gifts, wishes, new players, invites): its source objects, a header
/// row, the rows shown (the first NumItemsToShow of the source) and a "show more" row while some
/// stay hidden. Rows are rebuilt by UpdateItems when the group is dirty.
/// </summary>
public class InboxGroup
{
	private List<InboxData> _items = new List<InboxData>();

	public InboxGroup(GroupId id, IDataCenter dataCenter)
	{
		Id = id;
		DataCenter = dataCenter;
		DataProvider = new List<object>();
		// The header's text is the group's locale key.
		Header = new InboxData(InboxDataState.Header, this, id.ToString());
	}

	public GroupId Id { get; private set; }

	public IDataCenter DataCenter { get; private set; }

	public List<object> DataProvider { get; set; }

	public bool IsDirty { get; set; }

	public int NumItemsToShow { get; set; }

	public int NumItems
	{
		get { return DataProvider != null ? DataProvider.Count : 0; }
	}

	public bool IsEmpty
	{
		get { return NumItems == 0; }
	}

	public InboxData Header { get; private set; }

	public List<InboxData> Items
	{
		get { return _items; }
	}

	/// <summary>Null when every item is shown.</summary>
	public InboxData Button { get; private set; }

	public void UpdateItems(IServiceContainer container)
	{
		_items = new List<InboxData>();
		foreach (object source in DataProvider.Take(NumItemsToShow))
		{
			InboxData row = CreateRow(source, container);
			if (row != null)
			{
				_items.Add(row);
			}
		}
		Button = NumItemsToShow < NumItems ? new InboxData(InboxDataState.Button, this, "show_next") : null;
		IsDirty = false;
	}

	private InboxData CreateRow(object source, IServiceContainer container)
	{
		UnusedGiftInfo gift = source as UnusedGiftInfo;
		if (gift != null)
		{
			UserInfo sender = container.Use<IInfoLoadingService>().GetUserFromCacheOrDownload(gift.UserId);
			return new InboxData(InboxDataState.Gift, this, sender.UserName, sender) { Gift = gift };
		}
		FriendInfo wish = source as FriendInfo;
		if (wish != null)
		{
			UserInfo sender = container.Use<IInfoLoadingService>().GetUserFromCacheOrDownload(wish.UserId);
			return new InboxData(InboxDataState.Wish, this, sender.UserName, sender) { WishGiftId = wish.IncomingWishGiftId };
		}
		UserInfo user = source as UserInfo;
		if (user != null)
		{
			InboxDataState state = Id == GroupId.friend_invites ? InboxDataState.Invite : InboxDataState.NewPlayer;
			return new InboxData(state, this, user.UserName, user);
		}
		return null;
	}
}
