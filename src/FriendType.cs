/// <summary>
/// Friend list entry kinds from invites to gifts and wishes, with InviteAll first at zero.
/// </summary>
public enum FriendType
{
    InviteAll = 0,
    InviteIsland = 1,
    Friend = 2,
    SendGift = 3,
    WishGift = 4
}
