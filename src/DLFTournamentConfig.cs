using System.Collections.Generic;

/// <summary>
/// The running tournament's settings (player.tournament.config, a copy of globals.tournament):
/// its dates, battle costs and the reward thresholds.
/// </summary>
public class DLFTournamentConfig
{
	public DLFTournamentConfig()
	{
		Rewards = new List<DLFTournamentReward>();
	}

	public int TournamentId { get; private set; }
	public double TournamentStartDateMS { get; private set; }
	public double TournamentDurationMS { get; private set; }
	public double RewardsRecalcDurationMS { get; private set; }
	public double WinStreakPeriodMS { get; private set; }
	public int MinUsersLevel { get; private set; }
	public int NormalAttackEnergyCost { get; private set; }
	public int PowerAttackEnergyCost { get; private set; }
	/// <summary>
	/// Damage multiplier of a forced attack, e.g. 1.25.
	/// </summary>
	public float PowerAttackModificator { get; private set; }
	public List<DLFTournamentReward> Rewards { get; private set; }

	public void Parse(AJSValue hash)
	{
		if (hash == null || hash.IsNull)
			return;
		foreach (string field in hash.GetPropertyNames())
			SetField(field, hash[field]);
	}

	public void SetField(string field, AJSValue value)
	{
		if (value == null || value.IsNull)
			return;
		switch (field)
		{
			case "tournament_id":
				TournamentId = value.AsInt;
				break;
			case "tournament_start_date_ms":
				TournamentStartDateMS = value.AsNumber;
				break;
			case "tournament_duration_ms":
				TournamentDurationMS = value.AsNumber;
				break;
			case "rewards_recalc_duration_on_finish_ms":
				RewardsRecalcDurationMS = value.AsNumber;
				break;
			case "win_streak_period_ms":
				WinStreakPeriodMS = value.AsNumber;
				break;
			case "min_users_level":
				MinUsersLevel = value.AsInt;
				break;
			case "normal_attack_energy_cost":
				NormalAttackEnergyCost = value.AsInt;
				break;
			case "power_attack_energy_cost":
				PowerAttackEnergyCost = value.AsInt;
				break;
			case "power_attack_modificator_percentage":
				PowerAttackModificator = (float)value.AsNumber;
				break;
			case "rewards":
				Rewards = new List<DLFTournamentReward>();
				foreach (AJSValue reward in value.ToList())
					Rewards.Add(DLFTournamentReward.Parse(reward));
				break;
		}
	}

	public double EndDateMS
	{
		get { return TournamentStartDateMS + TournamentDurationMS; }
	}

	/// <summary>
	/// The reward of the type with the lowest threshold above the counter, or null past the last.
	/// </summary>
	public DLFTournamentReward GetNextReward(EDLFTournamentRewardType _type, int _counter)
	{
		DLFTournamentReward next = null;
		foreach (DLFTournamentReward reward in Rewards)
		{
			if (reward.Type == _type && reward.RequiredCount > _counter && (next == null || reward.RequiredCount < next.RequiredCount))
				next = reward;
		}
		return next;
	}

	/// <summary>
	/// The reward of the same type with the highest threshold below the given one's.
	/// </summary>
	public DLFTournamentReward GetPreviousReward(DLFTournamentReward _reward)
	{
		DLFTournamentReward previous = null;
		foreach (DLFTournamentReward reward in Rewards)
		{
			if (reward.Type == _reward.Type && reward.RequiredCount < _reward.RequiredCount && (previous == null || reward.RequiredCount > previous.RequiredCount))
				previous = reward;
		}
		return previous;
	}

	public DLFTournamentReward GetMaxReward(EDLFTournamentRewardType _type)
	{
		DLFTournamentReward max = null;
		foreach (DLFTournamentReward reward in Rewards)
		{
			if (reward.Type == _type && (max == null || reward.RequiredCount > max.RequiredCount))
				max = reward;
		}
		return max;
	}

	public DLFTournamentReward GetRewardByMinCounter(EDLFTournamentRewardType _type)
	{
		DLFTournamentReward min = null;
		foreach (DLFTournamentReward reward in Rewards)
		{
			if (reward.Type == _type && (min == null || reward.RequiredCount < min.RequiredCount))
				min = reward;
		}
		return min;
	}

	/// <summary>
	/// The rating reward the player's place earns now: the lowest place threshold at or past the
	/// rank (the shared logic gives the same one). Null while unrated (rank 0) or out of places.
	/// </summary>
	public DLFTournamentReward GetCurRatingPointReward()
	{
		int rank = Locator.Player.Tournament.Model.Rank;
		if (rank <= 0)
			return null;
		return GetNextReward(EDLFTournamentRewardType.RATING_POINTS, rank - 1);
	}

	/// <summary>
	/// The places a rating reward covers, from past the previous threshold to its own: "4-10", or
	/// "1" for a single place.
	/// </summary>
	public string GetRaitingPointsRange(int _rewardId)
	{
		DLFTournamentReward reward = Rewards.Find(r => r.Id == _rewardId);
		if (reward == null)
			return string.Empty;
		DLFTournamentReward previous = GetPreviousReward(reward);
		int first = previous == null ? 1 : previous.RequiredCount + 1;
		return first >= reward.RequiredCount ? reward.RequiredCount.ToString() : first + "-" + reward.RequiredCount;
	}
}
