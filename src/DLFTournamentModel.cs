using System;
using System.Collections.Generic;

/// <summary>
/// The player's part of the tournament (player.tournament.model): state, points, streak, place,
/// opponents and the rewards waiting to be taken. The shared logic writes it field by field;
/// time_stamp is written last when the tournament service has answered.
/// </summary>
public class DLFTournamentModel
{
	public event Action OnTournamentTimeStampUpdated;
	public event Action OnEnemiesChanded;
	public event Action OnDeferredRewardsChanged;

	public List<int> collectedWinStreakRewards = new List<int>();
	public List<int> collectedBattlePointsRewards = new List<int>();

	public DLFTournamentModel()
	{
		Status = DLFTournament.Status.INACTIVE;
		DeferredRewards = new List<int>();
		DelayedRewards = new List<DLFTournamentReward>();
		Enemies = new List<DLFTournamentEnemyModel>();
	}

	public DLFTournament.Status Status { get; private set; }
	public int BattlePoints { get; private set; }
	public int WinningStreakCount { get; set; }
	public int Rank { get; private set; }
	public double LastVictoryTimeStamp { get; private set; }
	public double TimeStamp { get; private set; }
	public bool HasRankReward { get; private set; }
	/// <summary>
	/// Ids of config rewards earned and not yet taken.
	/// </summary>
	public List<int> DeferredRewards { get; private set; }
	/// <summary>
	/// Rewards of an earlier tournament, given after it was replaced.
	/// </summary>
	public List<DLFTournamentReward> DelayedRewards { get; private set; }
	public List<DLFTournamentEnemyModel> Enemies { get; private set; }

	public bool hasDelayedRewards
	{
		get { return DelayedRewards.Count > 0; }
	}

	/// <summary>
	/// A whole new model: fields it lacks start over rather than keep the old tournament's.
	/// </summary>
	public void Parse(AJSValue hash)
	{
		if (hash == null || hash.IsNull)
			return;
		Status = DLFTournament.Status.INACTIVE;
		BattlePoints = WinningStreakCount = Rank = 0;
		LastVictoryTimeStamp = 0;
		HasRankReward = false;
		collectedWinStreakRewards = new List<int>();
		collectedBattlePointsRewards = new List<int>();
		DeferredRewards = new List<int>();
		DelayedRewards = new List<DLFTournamentReward>();
		Enemies = new List<DLFTournamentEnemyModel>();
		foreach (string field in hash.GetPropertyNames())
			SetField(field, hash[field]);
	}

	public void SetField(string field, AJSValue value)
	{
		bool isNull = value == null || value.IsNull;
		switch (field)
		{
			case "tournament_state":
				Status = isNull ? DLFTournament.Status.INACTIVE : (DLFTournament.Status)Enum.Parse(typeof(DLFTournament.Status), value.AsString);
				break;
			case "battle_points":
				BattlePoints = isNull ? 0 : value.AsInt;
				break;
			case "winning_streak_count":
				WinningStreakCount = isNull ? 0 : value.AsInt;
				break;
			case "rank":
				Rank = isNull ? 0 : value.AsInt;
				break;
			case "last_victory_time_stamp":
				LastVictoryTimeStamp = isNull ? 0 : value.AsNumber;
				break;
			case "has_rank_reward":
				HasRankReward = !isNull && value.AsBool;
				break;
			case "collectedWinStreakRewards":
				collectedWinStreakRewards = IdsOf(value);
				break;
			case "collectedBattlePointsRewards":
				collectedBattlePointsRewards = IdsOf(value);
				break;
			case "deferredRewards":
				DeferredRewards = IdsOf(value);
				if (OnDeferredRewardsChanged != null)
					OnDeferredRewardsChanged();
				break;
			case "delayedRewards":
				DelayedRewards = new List<DLFTournamentReward>();
				if (!isNull)
				{
					foreach (AJSValue reward in value.ToList())
						DelayedRewards.Add(DLFTournamentReward.Parse(reward));
				}
				break;
			case "enemies":
				Enemies = new List<DLFTournamentEnemyModel>();
				if (!isNull)
				{
					foreach (string id in value.GetPropertyNames())
						Enemies.Add(DLFTournamentEnemyModel.Parse(id, value[id]));
				}
				if (OnEnemiesChanded != null)
					OnEnemiesChanded();
				break;
			case "time_stamp":
				TimeStamp = isNull ? 0 : value.AsNumber;
				if (OnTournamentTimeStampUpdated != null)
					OnTournamentTimeStampUpdated();
				break;
		}
	}

	/// <summary>
	/// One opponent written or removed (player.tournament.model.enemies.&lt;id&gt;, the id being its filter).
	/// </summary>
	public void SetEnemy(string id, AJSValue value)
	{
		Enemies.RemoveAll(e => e.Filter == id);
		if (value != null && !value.IsNull)
			Enemies.Add(DLFTournamentEnemyModel.Parse(id, value));
		if (OnEnemiesChanded != null)
			OnEnemiesChanded();
	}

	private static List<int> IdsOf(AJSValue value)
	{
		var ids = new List<int>();
		if (value != null && !value.IsNull)
		{
			foreach (AJSValue id in value.ToList())
				ids.Add(id.AsInt);
		}
		return ids;
	}
}
