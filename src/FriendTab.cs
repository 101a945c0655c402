/// <summary>
/// Friend window tabs; FRIENDS is zero and the default.
/// </summary>
public enum FriendTab
{
    FRIENDS = 0,
    GIFTS = 1
}
