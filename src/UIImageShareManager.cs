/*
 * Scroll direction and leaderboard scope enums; GlobalAllTime is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ScrollType
{
    Horizontal,
    Vertical
}

public enum LeaderboardScope
{
    GlobalAllTime = 0, GlobalWeek, GlobalDay, FriendsAllTime
}
