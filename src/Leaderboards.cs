/*
 * Groups four user-info leaderboards, global and friends, each ranked by experience and by
 * dragons. Enumeration yields them in a fixed order: global exp, global dragons, friends exp,
 * friends dragons.
 */
using System.Collections;
using System.Collections.Generic;

public class Leaderboards : IEnumerable<List<UserInfo>>
{
  public List<UserInfo> GlobalExpLeaderboard { get; set; }

  public List<UserInfo> GlobalDragonsLeaderboard { get; set; }

  public List<UserInfo> FriendsExpLeaderboard { get; set; }

  public List<UserInfo> FriendsDragonsLeaderboard { get; set; }

  System.Collections.IEnumerator IEnumerable.GetEnumerator()
  {
    // The non-generic enumerator delegates to the generic one, so both yield the same order.
    return this.GetEnumerator();
  }

  /// <summary>
  /// Yields each property as it stands, so an unset list comes out as a null entry.
  /// </summary>
  public IEnumerator<List<UserInfo>> GetEnumerator()
  {
    yield return this.GlobalExpLeaderboard;
    yield return this.GlobalDragonsLeaderboard;
    yield return this.FriendsExpLeaderboard;
    yield return this.FriendsDragonsLeaderboard;
  }
}
