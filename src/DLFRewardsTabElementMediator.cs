/*
 * Draws the tournament rewards tab from the player's tournament model and config. Refresh fills
 * three sections: the next win-streak reward, progress toward the next battle-points reward, and
 * the current rating reward, toggling placeholders where no reward applies. Awake wires the three
 * "more" buttons, each opening the rewards info dialog for its reward type with the parent dialog
 * passed in through Init. Awake also hooks Refresh to the win-streak timer's reset.
 */
using Assets.Scripts.Rewards;
using UnityEngine;
using Assets;
using Assets.DLF.Scripts;
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;



[PlatformSpecificView(RunPlatform.All, typeof (DLFRewardsTabElementMediator), "DLFRevardsTabElement")]
public class DLFRewardsTabElementMediator : DLFTournamentTabBase<DLFRewardsVM>
{
	[SerializeField] DLFTournamentRewardsGUIMediator mWinStreakRewards;
	[SerializeField] DLFTournamentRewardsGUIMediator mBattlePointsRewards;
	[SerializeField] DLFTournamentRewardsGUIMediator mRatingRewards;

	[SerializeField] UILabel mWinStreakCounterTimerLabel;

	[SerializeField] UILabel mBattleRewardLabel;
	[SerializeField] UILabel mBattleRewardNextCaption;
	[SerializeField] UILabel mBattleRewardLastCaption;
	[SerializeField] UIProgressBar mBattleRewardSlider;

	[SerializeField] UILabel mRatingLabel;

	[SerializeField] UIButton mWinStreakRewardMoreButton;

	[SerializeField] UIButton mBattlePointsRewardMoreButton;

	[SerializeField] UIButton mRatingRewardMoreButton;

	[SerializeField] UILabel mLabelNotRatingYet;
	[SerializeField] private DLFWinStreakTimer mWinStreakTimer;

	[SerializeField] private GameObject mNoWinStreak;

	void Awake()
	{
		Events.Map(mWinStreakRewardMoreButton.onClick, OnWinStreakRewardMoreButtonPress);
		Events.Map(mBattlePointsRewardMoreButton.onClick, OnBattlePointsRewardMoreButtonPress);
		Events.Map(mRatingRewardMoreButton.onClick, OnRatingRewardMoreButtonPress);

		// Redraws the whole tab when the win-streak timer resets, so the streak section and its
		// reward follow the new count.
		mWinStreakTimer.OnWinStreakReset += Refresh;
	}

	public override void Refresh()
	{
		mRatingLabel.text = Locator.Player.Tournament.Model.Rank.StringifyValue();

		// Reward tier above the current streak. When none is found, for example after passing the
		// top tier, the tier with the lowest counter is shown instead.
		DLFTournamentReward nextReward = Locator.Player.Tournament.Config.GetNextReward(EDLFTournamentRewardType.WIN_STREAK, Locator.Player.Tournament.Model.WinningStreakCount);
		if (nextReward == null)
		{
			nextReward = Locator.Player.Tournament.Config.GetRewardByMinCounter(EDLFTournamentRewardType.WIN_STREAK);
		}

		if (nextReward != null)
		{
			mWinStreakRewards.SetRewards(Use<IRewardsHelper>().ConvertRewards(nextReward).Rewards);
		}

		NGUITools.SetActive(mWinStreakRewards.gameObject, nextReward != null);

		// The timer shows while a streak is running, and the no-streak placeholder shows at a
		// count of 0.
		NGUITools.SetActive(mWinStreakTimer.gameObject, Locator.Player.Tournament.Model.WinningStreakCount != 0);
		NGUITools.SetActive(mNoWinStreak.gameObject, Locator.Player.Tournament.Model.WinningStreakCount == 0);
		
		// The same variable is reused here for the battle-points section and later for the rating
		// section.
		nextReward = Locator.Player.Tournament.Config.GetNextReward(EDLFTournamentRewardType.BATTLE_POINTS, Locator.Player.Tournament.Model.BattlePoints);
		mBattlePointsRewards.SetRewards(Use<IRewardsHelper>().ConvertRewards(nextReward).Rewards);

		if (nextReward != null)
		{
			DLFTournamentReward prevReward = Locator.Player.Tournament.Config.GetPreviousReward(nextReward);

			mBattleRewardLabel.text = nextReward.RequiredCount.StringifyValue();

			// The hint text carries the points still needed, which is the next requirement minus
			// the current points.
			HintManager.Instance.BindHint(mBattleRewardSlider, Locale.Instance.GetString("dlf_battle_scores_get_to_rewards_hint_web",
																	(nextReward.RequiredCount - Locator.Player.Tournament.Model.BattlePoints).StringifyValue()));

			// Progress is measured within the current tier. With a previous tier at 100, the next
			// at 250 and 160 points, InverseLerp(0, 150, 60) gives 0.4. With no previous tier, the
			// next at 100 and 30 points, it gives 0.3. InverseLerp clamps the result to the 0 to 1
			// range.
			mBattleRewardSlider.value = Mathf.InverseLerp(0,
														  prevReward == null
																  ? nextReward.RequiredCount
																  : nextReward.RequiredCount - prevReward.RequiredCount,
														  prevReward == null
																  ? Locator.Player.Tournament.Model.BattlePoints
																  : Locator.Player.Tournament.Model.BattlePoints -
																					prevReward.RequiredCount);
			// The fill widget is hidden when progress is exactly 0.
			NGUITools.SetActive(mBattleRewardSlider.foregroundWidget.gameObject, mBattleRewardSlider.value != 0);
		}

		// Past the last tier, or once points reach the highest requirement, the section switches
		// to the last-reward caption, shows the highest requirement and fills the bar. These
		// values override the ones set above.
		if (nextReward == null || Locator.Player.Tournament.Config.GetMaxReward(EDLFTournamentRewardType.BATTLE_POINTS).RequiredCount <=
			Locator.Player.Tournament.Model.BattlePoints)
		{
			NGUITools.SetActive(mBattleRewardNextCaption.gameObject, false);
			NGUITools.SetActive(mBattleRewardLastCaption.gameObject, true);
			mBattleRewardLabel.text = Locator.Player.Tournament.Config.GetMaxReward(EDLFTournamentRewardType.BATTLE_POINTS).RequiredCount.StringifyValue();
			mBattleRewardSlider.value = 1;
			NGUITools.SetActive(mBattleRewardSlider.foregroundWidget.gameObject, true);
		}

		// Current rating reward. When it is null, the not-rated-yet label replaces the reward
		// list.
		nextReward = Locator.Player.Tournament.Config.GetCurRatingPointReward();
		if (nextReward != null)
		{
			mRatingRewards.SetRewards(Use<IRewardsHelper>().ConvertRewards(nextReward).Rewards);
		}

		NGUITools.SetActive(mLabelNotRatingYet.gameObject, nextReward == null);
		NGUITools.SetActive(mRatingRewards.gameObject, nextReward != null);
	}

	/// <summary>
	/// Each "more" handler opens the rewards info dialog for one reward type, passing the
	/// tournament dialog stored by Init.
	/// </summary>
	void OnWinStreakRewardMoreButtonPress()
	{
		GuiManager.I.CreateView<DLFDialogTournamentRewardsInfoMediator>(null).Show(EDLFTournamentRewardType.WIN_STREAK, DialogTournamentMediator);
		CustomLogger.LogDebug("OnWinStreakRewardMoreButtonPress", string.Empty);
	}

	void OnBattlePointsRewardMoreButtonPress()
	{
		GuiManager.I.CreateView<DLFDialogTournamentRewardsInfoMediator>(null).Show(EDLFTournamentRewardType.BATTLE_POINTS, DialogTournamentMediator);
		CustomLogger.LogDebug("OnBattlePointsRewardMoreButtonPress", string.Empty);
	}

	void OnRatingRewardMoreButtonPress()
	{
		GuiManager.I.CreateView<DLFDialogTournamentRewardsInfoMediator>(null).Show(EDLFTournamentRewardType.RATING_POINTS, DialogTournamentMediator);
		CustomLogger.LogDebug("OnRatingRewardMoreButtonPress", string.Empty);
	}
}
/// <summary>
/// Tab-specific view model type that adds nothing beyond the tournament tab base.
/// </summary>
public class DLFRewardsVM : DLFTournamentTabBaseViewModel
{
	public DLFRewardsVM(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}
}
