/*
 * Google Play Games enums for leaderboard time scope, quest and milestone state, room update
 * status, snapshot conflict policy and toast placement.
 */
namespace Prime31
{
	public enum GPGLeaderboardTimeScope
	{
		/// <summary>
		/// Unknown is -1 and Today starts at 1, so no member is 0 and a default-initialized scope
		/// matches none.
		/// </summary>
		Unknown = -1,
		Today = 1,
		ThisWeek = 2,
		AllTime = 3
	}
	
	
	public enum GPGQuestMilestoneState
	{
		NotCompleted = 0,
		CompletedNotClaimed = 1,
		Claimed = 2
	}
	
	
	public enum GPGQuestState
	{
		Upcoming = 0,
		Open = 1,
		Accepted = 2,
		Completed = 3,
		Expired = 4,
		Failed = 5
	}
	
	
	public enum GPGRoomUpdateStatus
	{
		/// <summary>
		/// Values are explicit and out of order: STATUS_INTERNAL_ERROR is 1 though listed after
		/// 7000 and 6003.
		/// </summary>
		STATUS_OK = 0,
		STATUS_CLIENT_RECONNECT_REQUIRED = 2,
		STATUS_REAL_TIME_CONNECTION_FAILED = 7000,
		STATUS_MULTIPLAYER_DISABLED = 6003,
		STATUS_INTERNAL_ERROR = 1,
		STATUS_IOS_DOESNT_HAVE_THIS = 666
	}
	
	
	public enum GPGSnapshotConflictPolicy
	{
		LastKnownGood = 2,
		MostRecentlyModified = 3
	}
	
	
	public enum GPGToastPlacement
	{
		Top = 0,
		Bottom = 1,
		Center = 2
	}
}
