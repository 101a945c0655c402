/*
 * Drives a tournament button's visibility, label, reward counter and effects from the player's
 * tournament state, and routes clicks to the matching dialog. The constructor subscribes to app
 * reload and button clicks. When a tournament exists, it starts an endless timer whose ticks each
 * call UpdateProgress; otherwise it hides the button. UpdateProgress passes status and delayed
 * rewards to SetStatus, which chooses what to show. Destroy unsubscribes the handlers and stops
 * the timer.
 */
using DLFUtils;
using System;
using UnityEngine;

public class DLFTournamentTimerHandler
{
	private string rewardText = string.Empty;

	private string finishedText = string.Empty;

	private Action mButtonTimerClicked;

	/// <summary>
	/// When true, the button stays visible outside the named statuses, shows "soon" and opens an
	/// informational dialog on click.
	/// </summary>
	private readonly bool _showSoon;

	private UILabel mTournamentDeferredRewardsCounter;

	private GameObject mTournamentDeferredRewardsPanel;

	/// <summary>
	/// Set by the reload event and never reset here, so after a reload UpdateProgress leaves the
	/// display in its last state.
	/// </summary>
	private bool mAppReloaded;

	protected UIButton mButton;

	protected UILabel mLabel;

	protected Timer mTimer;

	protected Layout mGrid;

	private GameObject tournamentFXBattle;

	private GameObject tournamentFXAward;

	public DLFTournamentTimerHandler(UIButton _button, UILabel _label, Layout _grid, UILabel _tournamentDeferredRewardsCounter, GameObject _tournamentDeferredRewardsPanel, Action _buttonClicked, bool showSoon = false, GameObject _tournamentFXBattle = null, GameObject _tournamentFXAward = null)
	{
		mButtonTimerClicked = _buttonClicked;
		_showSoon = showSoon;
		mTournamentDeferredRewardsCounter = _tournamentDeferredRewardsCounter;
		mTournamentDeferredRewardsPanel = _tournamentDeferredRewardsPanel;
		Locator.Updater.OnReloadApp += OnReloadApp;
		rewardText = Locale.Instance.GetString("dlf_reward_label");
		finishedText = Locale.Instance.GetString("dlf_tournament_finished_button_label");
		mLabel = _label;
		mButton = _button;
		mGrid = _grid;
		EventDelegate.Add(mButton.onClick, OnButtonClick);
		// Without a tournament no timer is created, so ticks never drive UpdateProgress and the
		// button stays hidden.
		if (Locator.Player.Tournament != null)
		{
			mTimer = Timer.Create<DummyTimer>();
			mTimer.OnTick += OnTimerTick;
			mTimer.SetTimerEndless();
			UpdateProgress();
		}
		else
		{
			NGUITools.SetActive(mButton.gameObject, false);
		}
		// This clears the label after the first UpdateProgress has written it, so the text stays
		// empty until the next timer tick.
		mLabel.text = string.Empty;
		tournamentFXBattle = _tournamentFXBattle;
		tournamentFXAward = _tournamentFXAward;
		if (mGrid != null)
		{
			mGrid.Reposition();
		}
	}

	public void Destroy()
	{
		Clear();
		EventDelegate.Remove(mButton.onClick, OnButtonClick);
	}

	private void OnTimerTick(Timer _source, float _deltaTime)
	{
		UpdateProgress();
	}

	private void OnReloadApp(object sender, EventArgs e)
	{
		mAppReloaded = true;
	}

	protected void Clear()
	{
		if (Locator.Updater != null)
		{
			Locator.Updater.OnReloadApp -= OnReloadApp;
		}
		if (mTimer != null)
		{
			// The timer is stopped and its tick handler removed before the reference is dropped,
			// so no further UpdateProgress calls arrive; a second Clear skips this block because
			// mTimer is then null.
			mTimer.Stop();
			mTimer.OnTick -= OnTimerTick;
			mTimer = null;
		}
	}

	/// <summary>
	/// Remaining time is the tournament's main expiry minus the provider's current time; the ACTIVE
	/// state formats it for the label.
	/// </summary>
	private double TimeLeft
	{
		get
		{
			return Locator.Player.Tournament.MainTimeExpiresDate - TimeProvider.Instance.GetTime();
		}
	}

	protected void OnButtonClick()
	{
		if (Locator.Player == null || Locator.Player.Tournament == null)
		{
			return;
		}
		// In both the ACTIVE and default branches, pending delayed rewards take priority over the
		// normal click action.
		switch (Locator.Player.Tournament.Model.Status)
		{
		case DLFTournament.Status.ACTIVE:
			if (Locator.Player.Tournament.Model.hasDelayedRewards)
			{
				showOldRewardWindow();
			}
			else if (mButtonTimerClicked != null)
			{
				mButtonTimerClicked();
			}
			break;
		case DLFTournament.Status.REWARDS_AWARDED:
			GuiManager.I.ShowDialog<DLFDialogTournamentRewardsMediator>(null, null, ShowMethod.AddFront).Init();
			break;
		case DLFTournament.Status.RECALCULATING:
		{
			DialogYesNoMediator dialogYesNoMediator = DLFUtility.ShowTournamentCalculatingDialog();
			// Only in the battle scene does disposing the calculating dialog also close all
			// tournament dialogs.
			if (Locator.Updater.CurrentScene == GameScene.Battle)
			{
				dialogYesNoMediator.OnDisposeAction += CloseAllTournamentDialogs;
			}
			break;
		}
		default:
			if (Locator.Player.Tournament.Model.hasDelayedRewards)
			{
				showOldRewardWindow();
			}
			else if (_showSoon)
			{
				GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront).InitOK(Locale.Instance.GetString("dlf_dialog_tournament_caption"), Locale.Instance.GetString("soon_tournament"), "close", false);
			}
			break;
		}
	}

	private void CloseAllTournamentDialogs()
	{
		DLFUtility.CloseAllTournamentDialogs();
	}

	private void CloseAllTournamentDialogs(bool answer)
	{
		DLFUtility.CloseAllTournamentDialogs();
	}

	private void showOldRewardWindow()
	{
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		foreach (DLFTournamentReward delayedReward in Locator.Player.Tournament.Model.DelayedRewards)
		{
			list.Add(delayedReward.Id);
		}
		GuiManager.I.ShowDialog<DLFDialogTournamentRewardsMediator>(null, null, ShowMethod.AddFront).Init(list);
	}

	protected void UpdateProgress()
	{
		if (!mAppReloaded)
		{
			// During the old tutorial the button is hidden and no status is applied.
			if (TutorialModel.InTutorialOld)
			{
				ActivateButton(false);
				return;
			}
			if (mGrid != null)
			{
				mGrid.Reposition();
			}
			// Assumes Locator.Player.Tournament and its DelayedRewards are set; the timer only
			// exists if the tournament did at construction.
			SetStatus(Locator.Player.Tournament.Model.Status, Locator.Player.Tournament.Model.hasDelayedRewards, Locator.Player.Tournament.Model.DelayedRewards.Count);
		}
	}

	private void SetStatus(DLFTournament.Status status, bool hasDelayedRewards, int delayedRewardsCount)
	{
		// The battle effect is on only for ACTIVE without delayed rewards. The award effect is on
		// whenever delayed rewards are pending, rewards are awarded or results are recalculating.
		// Otherwise both effects are off.
		switch (status)
		{
		case DLFTournament.Status.ACTIVE:
			ActivateButton(true);
			if (hasDelayedRewards)
			{
				ActivateRewardState();
				// Overwrites the deferred-rewards count that ActivateRewardState just wrote with
				// the delayed-rewards count passed in.
				mTournamentDeferredRewardsCounter.text = delayedRewardsCount.ToString();
				if ((bool)tournamentFXBattle)
				{
					tournamentFXBattle.SetActive(false);
				}
				if ((bool)tournamentFXAward)
				{
					tournamentFXAward.SetActive(true);
				}
			}
			else
			{
				ActivateRewardsButton(false);
				mLabel.text = ToolHelper.StringifyTime(TimeLeft, ToolHelper.SHORT_TIME_SCHEMA, 2);
				if ((bool)tournamentFXBattle)
				{
					tournamentFXBattle.SetActive(true);
				}
				if ((bool)tournamentFXAward)
				{
					tournamentFXAward.SetActive(false);
				}
			}
			break;
		case DLFTournament.Status.RECALCULATING:
			ActivateButton(true);
			ActivateRewardsButton(false);
			mLabel.text = finishedText;
			if ((bool)tournamentFXBattle)
			{
				tournamentFXBattle.SetActive(false);
			}
			if ((bool)tournamentFXAward)
			{
				tournamentFXAward.SetActive(true);
			}
			break;
		case DLFTournament.Status.REWARDS_AWARDED:
			ActivateButton(true);
			// Here the counter keeps the deferred-rewards count set by ActivateRewardState,
			// because no delayed count is written afterwards.
			ActivateRewardState();
			if ((bool)tournamentFXBattle)
			{
				tournamentFXBattle.SetActive(false);
			}
			if ((bool)tournamentFXAward)
			{
				tournamentFXAward.SetActive(true);
			}
			break;
		default:
			if (hasDelayedRewards)
			{
				ActivateButton(true);
				ActivateRewardState();
				mTournamentDeferredRewardsCounter.text = delayedRewardsCount.ToString();
				if ((bool)tournamentFXBattle)
				{
					tournamentFXBattle.SetActive(false);
				}
				if ((bool)tournamentFXAward)
				{
					tournamentFXAward.SetActive(true);
				}
			}
			else
			{
				ActivateRewardsButton(false);
				// Without delayed rewards, visibility follows _showSoon; when it is false, the
				// label keeps whatever text it had.
				ActivateButton(_showSoon);
				if (_showSoon)
				{
					mLabel.text = Locale.Instance.GetString("soon");
				}
				if ((bool)tournamentFXBattle)
				{
					tournamentFXBattle.SetActive(false);
				}
				if ((bool)tournamentFXAward)
				{
					tournamentFXAward.SetActive(false);
				}
			}
			break;
		}
	}

	private void ActivateRewardState()
	{
		ActivateRewardsButton(true);
		mLabel.text = rewardText;
		mTournamentDeferredRewardsCounter.text = Locator.Player.Tournament.Model.DeferredRewards.Count.ToString();
	}

	private void ActivateButton(bool _status)
	{
		// Visibility changes only when the current state differs, so repeated ticks with the same
		// status skip NGUITools.SetActive.
		if (_status)
		{
			if (!mButton.gameObject.activeSelf)
			{
				NGUITools.SetActive(mButton.gameObject, true);
			}
		}
		else if (mButton.gameObject.activeSelf)
		{
			NGUITools.SetActive(mButton.gameObject, false);
		}
	}

	private void ActivateRewardsButton(bool _status)
	{
		if (_status)
		{
			if (!mTournamentDeferredRewardsPanel.activeSelf)
			{
				mTournamentDeferredRewardsPanel.SetActive(true);
			}
		}
		else if (mTournamentDeferredRewardsPanel.activeSelf)
		{
			mTournamentDeferredRewardsPanel.SetActive(false);
		}
	}
}
