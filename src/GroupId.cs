/// <summary>
/// Group keys with lowercase names for received gifts and wishes, new players and friend invites.
/// </summary>
public enum GroupId
{
    received_gifts = 0,
    received_wishes = 1,
    new_players = 2,
    friend_invites = 3
}
