/*
 * Names the custom service requests and pairs each member with a lowercase string key through a
 * Message attribute, so code can work with typed members while keeping one fixed string per
 * service.
 */
using UnityEngine;

public enum CustomService
{
	[Message("payment")]
	Payment,
	[Message("gift")]
	Gift,
	[Message("player_info")]
	PlayerInfo,
	[Message("guild_info")]
	GuildInfo,
	/// <summary>
	/// The key is separate from the member name: Leaderboard carries "rating_top", so renaming a
	/// member leaves its key unchanged.
	/// </summary>
	[Message("rating_top")]
	Leaderboard,
	[Message("hybrid_users")]
	GetHybridUsers,
	[Message("league_stage")]
	League,
	[Message("tournament")]
	Tournament,
	[Message("tournament_top")]
	TournamentTop,
	[Message("tournament_reward")]
	TournamentReward,
	[Message("gift_for_review")]
	GiftForReview,
	[Message("sharing_apply")]
	SharingApply,
	[Message("ad_reward")]
	AdReward,
	[Message("wish")]
	Wish,
	[Message("service_command")]
	ServiceCommand,
	[Message("offer_reward")]
	OfferReward,
	[Message("guild_create")]
	GuildCreate,
	/// <summary>
	/// Guild keys keep camel case after the underscore, so their exact casing must be kept.
	/// </summary>
	[Message("guild_joinOpen")]
	GuildJoinOpen,
	[Message("guild_respondInvite")]
	GuildRespondInvite,
	[Message("guild_respondRequest")]
	GuildRespondRequest,
	[Message("guild_kick")]
	GuildKick,
	[Message("guild_leave")]
	GuildLeave,
	[Message("guild_remove")]
	GuildRemove,
	[Message("guild_privateMessage")]
	GuildPrivateMessage
}
