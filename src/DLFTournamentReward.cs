using System;

/// <summary>
/// One reward of the tournament config (player.tournament.config.rewards): a win streak, battle
/// points or rating place threshold (required_count) and what it gives (rewards). Delayed rewards
/// of a finished tournament come in the same form.
/// </summary>
public class DLFTournamentReward
{
	public int Id { get; private set; }
	public EDLFTournamentRewardType Type { get; private set; }
	public int RequiredCount { get; private set; }
	public DLFTournamentRewardValue RewardValue { get; private set; }
	/// <summary>
	/// A locale key.
	/// </summary>
	public string Name { get; private set; }
	public string Icon { get; private set; }
	/// <summary>
	/// The place a delayed rating reward was won at; 0 for config rewards.
	/// </summary>
	public int TournamentPlace { get; private set; }

	public static DLFTournamentReward Parse(AJSValue hash)
	{
		var reward = new DLFTournamentReward();
		reward.Id = hash["id"].AsInt;
		reward.Type = (EDLFTournamentRewardType)Enum.Parse(typeof(EDLFTournamentRewardType), hash["type"].AsString);
		reward.RequiredCount = hash.HasProperty("required_count") ? hash["required_count"].AsInt : 0;
		reward.Name = hash.HasProperty("name") ? hash["name"].AsString : string.Empty;
		reward.Icon = hash.HasProperty("icon") ? hash["icon"].AsString : string.Empty;
		reward.TournamentPlace = hash.HasProperty("tournament_place") ? hash["tournament_place"].AsInt : 0;
		// Without a rewards part the value is read from the reward itself, which holds none of its
		// keys, so it comes out empty rather than null.
		reward.RewardValue = new DLFTournamentRewardValue();
		reward.RewardValue.Parse(hash.HasProperty("rewards") && !hash["rewards"].IsNull ? hash["rewards"] : hash);
		return reward;
	}
}
