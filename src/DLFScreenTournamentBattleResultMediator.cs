/*
 * Shows the result of a tournament battle. The caption, text and texture are switched to the win
 * or lose variant and the matching sound is played. The awarded battle points are split into a
 * per-battle part and a win-streak part, and progress toward the next battle-points reward is
 * shown. Start maps both buttons; Show must be called with the parameters and fills every widget
 * in one pass. Displayed points are scaled by the battle-points factor of the first active event
 * that defines one, and Show ends by logging tournament events for the result and any streak.
 */
using System.Linq;
using Assets.Scripts.Rewards;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificViewAttribute(Garsatia.Core.Config.RunPlatform.All, typeof(DLFScreenTournamentBattleResultMediator), "DLFScreenTournamentBattleResult")]
public class DLFScreenTournamentBattleResultMediator : ViewBaseForViewModel<DlfScreenTournamentBattleResultViewModel>
{

	public class TournamentBattleResultParams
	{
		public TournamentResultDialogType Type { get; set; }
		/// <summary>
		/// Total battle points for the battle, before any event factor; Show splits it into battle
		/// and streak parts.
		/// </summary>
		public int TournamentBonus { get; set; }
		public int BattleFuryBonus { get; set; }
		/// <summary>
		/// Streak bonus as a percentage, for example 25 for 25%. Show uses it to split
		/// TournamentBonus and logs it when positive.
		/// </summary>
		public int WinStreakBonus { get; set; }

	}

	public enum TournamentResultDialogType
	{
		LoseType = 0,
		WinType,
	}

	#region Fields
	[SerializeField] private UILabel mWinCaption;
	[SerializeField] private UILabel mLoseCaption;
	[SerializeField] private UILabel mWinText;
	[SerializeField] private UILabel mLoseText;
	[SerializeField] private UILabel mForBattleValue;
	[SerializeField] private UILabel mForSeriesValue;
	[SerializeField] private UILabel mForFinalValue;
	[SerializeField] private UILabel mResultValue;

	[SerializeField] private UILabel mNextLabel;

	[SerializeField] private ClippedProgressbar mProgressBar;
	[SerializeField] private UILabel mProgressValue;

	[SerializeField] private UILabel mLabelHasAllRewards;
	[SerializeField] private UISlider mProgressBarHasAllRewards;
	[SerializeField] private UILabel mProgressValueHasAllRewards;

	[SerializeField] private UITexture mWinnerTexture;
	[SerializeField] private UITexture mLoserTexture;

	[SerializeField] private UIButton mCloseButton;
	[SerializeField] private UIButton mTellButton;

	[SerializeField] private RewardElementMediator mRewardElement;

	#endregion

	private void Start() {
		Events.Map(mCloseButton.onClick, OnButtonCloseClick);
		Events.Map(mTellButton.onClick, OnButtonShareClick);
	}

	public void Show(TournamentBattleResultParams _params) {
		NGUITools.SetActive(mWinCaption.gameObject, _params.Type == TournamentResultDialogType.WinType);
		NGUITools.SetActive(mLoseCaption.gameObject, _params.Type == TournamentResultDialogType.LoseType);

		NGUITools.SetActive(mWinText.gameObject, _params.Type == TournamentResultDialogType.WinType);
		NGUITools.SetActive(mLoseText.gameObject, _params.Type == TournamentResultDialogType.LoseType);

		NGUITools.SetActive(mWinnerTexture.gameObject, _params.Type == TournamentResultDialogType.WinType);
		NGUITools.SetActive(mLoserTexture.gameObject, _params.Type == TournamentResultDialogType.LoseType);

		if (_params.Type == TournamentResultDialogType.WinType) {
			FxSoundManager.Instance.SoundManager.Play("battle_win");
		}
		else if (_params.Type == TournamentResultDialogType.LoseType) {
			FxSoundManager.Instance.SoundManager.Play("battle_defeat");
		}

		// This assumes TournamentBonus already includes the streak, i.e. base × (1 + bonus). With
		// WinStreakBonus 25 and TournamentBonus 125: furyBonus is 0.25, 125 / 1.25 = 100, and 0.25
		// × 100 rounds to 25 streak points, leaving 100 for the battle itself.
		var furyBonus = _params.WinStreakBonus / 100.0f;
		var FuryPoints = (int) (Mathf.Round(furyBonus * (_params.TournamentBonus / (1 + furyBonus))));
		var SingleBattlePoints = _params.TournamentBonus - FuryPoints;

		// Stays 1.0 when no active event sets a battle-points factor.
		var battlePointsFactor = 1.0;

		var activeEvents = ViewModel.Use<IActiveEventsHolder>().ActiveEvents;
		if (activeEvents.Count > 0) {
			// Only the first event with a non-null factor is used, even if several define one.
			var eventWithBattleFactor = activeEvents.FirstOrDefault(x => x.Actions.BattlePointsFactor != null);

			if (eventWithBattleFactor != null) {
				battlePointsFactor = eventWithBattleFactor.Actions.BattlePointsFactor.GetValueOrDefault();
			}
		}

		// Each shown value is multiplied by the factor and truncated to long separately, so with a
		// fractional factor the parts may not add up exactly to the final value.
		mForSeriesValue.text = ToolHelper.StringifyValue((long)(FuryPoints * battlePointsFactor));
		mForBattleValue.text = ToolHelper.StringifyValue((long)(SingleBattlePoints * battlePointsFactor));
		mForFinalValue.text = ToolHelper.StringifyValue((long)(_params.TournamentBonus * battlePointsFactor));

		var playerBattlePoints = DataCenter.PlayerModel.Tournament.Model.BattlePoints;

		// Projected total after this battle: the stored points plus the scaled bonus truncated to
		// int. Both the result label and the reward lookup use this figure.
		var tournamentBattlePoints = playerBattlePoints + (int)(_params.TournamentBonus * battlePointsFactor);
		mResultValue.text = ToolHelper.StringifyValue(tournamentBattlePoints);

		// A null result means no battle-points reward lies above the projected total, so the
		// all-rewards bar replaces the next-reward widgets.
		var next = Locator.Player.Tournament.Config.GetNextReward(EDLFTournamentRewardType.BATTLE_POINTS, tournamentBattlePoints);
		if (next == null) {
			mRewardElement.gameObject.SetActive(false);
			mNextLabel.gameObject.SetActive(false);

			mProgressBar.gameObject.SetActive(false);
			mProgressValue.gameObject.SetActive(false);

			// The all-rewards bar is set full, but its label and bar are shown only when a maximum
			// reward exists to supply the required count.
			mProgressBarHasAllRewards.value = 1;

			var max = Locator.Player.Tournament.Config.GetMaxReward(EDLFTournamentRewardType.BATTLE_POINTS);

			if (max != null) {
				mProgressValueHasAllRewards.text = ToolHelper.StringifyValue(max.RequiredCount);

				mLabelHasAllRewards.gameObject.SetActive(true);
				mProgressBarHasAllRewards.gameObject.SetActive(true);
			}
		}
		else {
			var requireCount = next != null ? next.RequiredCount : 0;

			// Progress is the projected total over the next reward's requirement. For example, 300
			// of 500 gives 0.6, and the hint then reports 200 points still needed.
			mProgressBar.Progress = ((float)tournamentBattlePoints) / requireCount;
			mProgressValue.text = ToolHelper.StringifyValue(requireCount);

			HintManager.Instance.BindHint(mProgressBar, Locale.Instance.GetString("dlf_battle_scores_rewards_hint_web", new object[1] {ToolHelper.StringifyValue(requireCount - tournamentBattlePoints)}), TextHintData.Align.Auto, null);

			var rewardsInfo = Use<IRewardsHelper>().ConvertRewards(next);
			var rewardItems = rewardsInfo.Rewards;

			// Only the first converted reward item is displayed; the element is hidden when the
			// reward converts to no items.
			if (rewardItems.Count > 0) {
				mRewardElement.Init(rewardItems[0]);
			}
			else {
				mRewardElement.gameObject.SetActive(false);
			}
		}

		// The logged amount is the unscaled TournamentBonus, not the factor-adjusted value shown
		// on screen.
		if (_params.Type == TournamentResultDialogType.WinType) {
			UserEventLog.LogEvent(UserEventType.tournament, _params.TournamentBonus, "battle_points", "points_win");
		} else if (_params.Type == TournamentResultDialogType.LoseType) {
			UserEventLog.LogEvent(UserEventType.tournament, _params.TournamentBonus, "battle_points", "points_lose");
		}

		if (_params.WinStreakBonus > 0) {
			UserEventLog.LogEvent(UserEventType.tournament, _params.WinStreakBonus, "battle_points", "points_win_streak");
		}

	}

	private void OnButtonCloseClick() {
		this.Close();
	}

	private void OnButtonShareClick() {
		this.Close();
	}

	public override ViewType ViewType { get { return ViewType.Dialog; } }
}
