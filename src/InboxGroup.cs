using Guilds.Models;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One block of the inbox: the source objects of its GroupId (unused gifts, friend infos with a
/// wish, or users) and the rows built from them: a header, the first NumItemsToShow items and a
/// "show next" button while more remain.
/// </summary>
public class InboxGroup
{
    public InboxGroup(GroupId id, IDataCenter dataCenter)
    {
        Id = id;
        DataCenter = dataCenter;
        DataProvider = new List<object>();
        Items = new List<InboxData>();
        // The mediator shows a header row (state Count) with the localized GroupId name.
        Header = new InboxData(InboxDataState.Count, this, id.ToString());
    }

    public GroupId Id { get; private set; }
    public IDataCenter DataCenter { get; private set; }
    public List<object> DataProvider { get; set; }
    public bool IsDirty { get; set; }
    public int NumItemsToShow { get; set; }
    public InboxData Header { get; private set; }
    public List<InboxData> Items { get; private set; }
    public InboxData Button { get; private set; }

    public int NumItems { get { return DataProvider == null ? 0 : DataProvider.Count; } }
    public bool IsEmpty { get { return NumItems == 0; } }

    public void UpdateItems(IServiceContainer container)
    {
        Items.Clear();
        int count = System.Math.Min(NumItemsToShow, NumItems);
        for (int i = 0; i < count; i++)
        {
            Items.Add(CreateItem(DataProvider[i], container));
        }
        Button = count < NumItems ? new InboxData(InboxDataState.Button, this, "show_next") : null;
        IsDirty = false;
    }

    private InboxData CreateItem(object source, IServiceContainer container)
    {
        switch (Id)
        {
            case GroupId.received_gifts:
                UnusedGiftInfo gift = (UnusedGiftInfo)source;
                UserInfo giftSender = FindUser(container, gift.UserId);
                return new InboxData(InboxDataState.Gift, this, giftSender != null ? giftSender.UserName : string.Empty, giftSender) { Gift = gift };
            case GroupId.received_wishes:
                FriendInfo friend = (FriendInfo)source;
                UserInfo wisher = FindUser(container, friend.UserId);
                return new InboxData(InboxDataState.Wish, this, wisher != null ? wisher.UserName : string.Empty, wisher) { WishGiftId = friend.IncomingWishGiftId };
            case GroupId.new_players:
                UserInfo player = (UserInfo)source;
                return new InboxData(InboxDataState.NewPlayer, this, player.UserName, player);
            default:
                UserInfo inviter = (UserInfo)source;
                return new InboxData(InboxDataState.Invite, this, inviter.UserName, inviter);
        }
    }

    private static UserInfo FindUser(IServiceContainer container, UserId userId)
    {
        return container.Use<ISocialUser>().Friends.Values.FirstOrDefault(user => user.UserId == userId);
    }
}
