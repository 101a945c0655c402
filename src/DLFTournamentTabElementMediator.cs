/*
 * Tournament tab panel that shows the end date, rank, progress toward the next battle-points
 * reward, the win-streak counter and the reward icon, together with a ticking countdown. Refresh
 * rebuilds the static parts from the player's tournament config and model; it runs when the
 * win-streak timer reports a reset, and may be called by the base class. Update only redraws the
 * countdown from DLFTournamentVM.TimeLeft on each frame.
 */
using UnityEngine;
using System;
using Garsatia.Gui;
using Assets.Scripts.Rewards;
using Assets.Scripts.GameData.ViewModels;

[PlatformSpecificView (Garsatia.Core.Config.RunPlatform.All, typeof (DLFTournamentTabElementMediator), "DLFTournamentTabElement")]
public class DLFTournamentTabElementMediator : DLFTournamentTabBase<DLFTournamentVM>
{
	[SerializeField]
	private UILabel mTournamentTimerLabel;
	
	[SerializeField]
	private UILabel mTournamentDateLabel;
	
	[SerializeField]
	private UILabel mRatingLabel;

	[SerializeField]
	private UILabel mBattleRewardLabel;

	[SerializeField]
	private UILabel mNextBattleRewardLabel;

	[SerializeField]
	private UILabel mLastBattleRewardLabel;

	
	[SerializeField]
	private UILabel mAllBattleRewardsReseivedLabel;

	[SerializeField]
	private ClippedProgressbar mBattleRewardSlider;

	[SerializeField]
	private UILabel mWinStreakCounterLabel;

	[SerializeField]
	private UILabel mWinStreakCounterTimerLabel;

	[SerializeField]
	private GameObject mWinStreakZeroCountPanel;

	[SerializeField]
	private GameObject mWinStreakNoZeroCountPanel;

	[SerializeField]
	private DLFWinStreakTimer mWinStreakTimer;

	[SerializeField]
	private RewardElementMediator mRewardElement;

	void Awake ()
	{

		// Shows a default caption until the first Refresh replaces it with the actual rank.
		mRatingLabel.text = Locale.Instance.GetString ("dlf_tournament_default_battle_points_label");

		// A win-streak reset changes the counter and panels, so the whole tab is rebuilt when it
		// happens.
		mWinStreakTimer.OnWinStreakReset += Refresh;
	}

	public override void Refresh ()
	{
		// Start date plus duration, both in milliseconds since the Unix epoch.
		var battleEndTime = Locator.Player.Tournament.Config.TournamentStartDateMS + Locator.Player.Tournament.Config.TournamentDurationMS;

		var dateTimeBegin = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// The epoch offset is applied in UTC and only then converted, so the shown day follows the
		// player's local time zone.
		var dateTimeEnd = dateTimeBegin.AddMilliseconds (battleEndTime).ToLocalTime ();

		mTournamentDateLabel.text = dateTimeEnd.ToString ("dd.MM.yyyy");

		mRatingLabel.text = ToolHelper.StringifyValue (Locator.Player.Tournament.Model.Rank);
		
		var nextReward = Locator.Player.Tournament.Config.GetNextReward (EDLFTournamentRewardType.BATTLE_POINTS, Locator.Player.Tournament.Model.BattlePoints);
		if (nextReward != null) 
		{
			mBattleRewardLabel.text = ToolHelper.StringifyValue (nextReward.RequiredCount);

			HintManager.Instance.BindHint (mBattleRewardSlider, 
			                               Locale.Instance.GetString ("dlf_battle_scores_rewards_hint_web", 
			                                                          ToolHelper.StringifyValue(nextReward.RequiredCount - Locator.Player.Tournament.Model.BattlePoints)));

			// Fill runs from zero up to the next threshold. For example, 200 points toward a
			// 500-point reward gives 0.4. InverseLerp clamps the result to the 0 to 1 range.
			mBattleRewardSlider.Progress = Mathf.InverseLerp (0, nextReward.RequiredCount, Locator.Player.Tournament.Model.BattlePoints);
		} 
		else 
		{
			NGUITools.SetActive (mNextBattleRewardLabel.gameObject, false);
			NGUITools.SetActive (mLastBattleRewardLabel.gameObject, true);
			NGUITools.SetActive (mAllBattleRewardsReseivedLabel.gameObject, true);

			// With no next reward left, the label shows the highest threshold and the bar is drawn
			// full.
			var currentReward = Locator.Player.Tournament.Config.GetMaxReward (EDLFTournamentRewardType.BATTLE_POINTS);

			mBattleRewardLabel.text = ToolHelper.StringifyValue (currentReward.RequiredCount);
			
			mBattleRewardSlider.Progress = 1.0f;
		}

		// winstreak counter
		mWinStreakCounterLabel.text = Locator.Player.Tournament.Model.WinningStreakCount.ToString();
		// The two panels are mutually exclusive and depend on whether any wins are in the current
		// streak.
		NGUITools.SetActive (mWinStreakNoZeroCountPanel, Locator.Player.Tournament.Model.WinningStreakCount > 0);
		NGUITools.SetActive (mWinStreakZeroCountPanel, Locator.Player.Tournament.Model.WinningStreakCount == 0);
		
		//battlepoints reward
		var battlePointsRewards = Locator.Player.Tournament.Config.GetNextReward (EDLFTournamentRewardType.BATTLE_POINTS, Locator.Player.Tournament.Model.BattlePoints);
		if (battlePointsRewards != null)
		{
			// Only the first converted reward is displayed. The element is hidden when there is
			// nothing to show.
			var rewards = this.Use <IRewardsHelper>().ConvertRewards(battlePointsRewards);
			
			if (rewards.Rewards.Count > 0)
			{
				mRewardElement.Init (rewards.Rewards[0], false, true);
			}
			else
			{
				mRewardElement.gameObject.SetActive (false);
			}
		}
		else
		{
			mRewardElement.gameObject.SetActive (false);
		}
	}

	public override void Update ()
	{
		base.Update ();

		if (ViewModel.TimeLeft > 0) 
		{
			// The time remaining is formatted down to seconds; any value of zero or less shows a
			// plain "0".
			mTournamentTimerLabel.text = ToolHelper.StringifyTime (ViewModel.TimeLeft, ToolHelper.SHORT_TIME_SCHEMA, (int)ToolHelper.SHORT_TIME_ACCURANCE.SECONDS);
		}
		else 
		{
			mTournamentTimerLabel.text = "0";
		}
	}
}

public class DLFTournamentVM : DLFTournamentTabBaseViewModel
{
	public DLFTournamentVM (IServiceContainer container, IViewModelFactory factory) : base (container, factory)
	{
	}

	public double TimeLeft
	{
		get 
		{
			// Stays 0 when the player model or its tournament is missing, so the view then shows
			// "0".
			var timeLeft = 0.0;

			if (this.Use<IDataCenter> ().PlayerModel != null &&
				this.Use<IDataCenter> ().PlayerModel.Tournament != null) 
			{
				// Expiry time minus the current time, in the same units as MainTimeExpiresDate.
				// The result goes negative once the expiry has passed.
				timeLeft = this.Use<IDataCenter> ().PlayerModel.Tournament.MainTimeExpiresDate - TimeProvider.Instance.GetTime ();
			}

			return timeLeft;
		}
	}
}
