/*
 * Tournament timer button whose click is routed by tournament status and pending rewards.
 * Depending on these it opens the tournament map, a calculating notice, the rewards dialog, the
 * delayed rewards window or a soon_tournament dialog.
 */
using Assets.Scripts.Gui.Dialog;
using Garsatia.Core.Config;
using Garsatia.Gui;
using DLFUtils;


[PlatformSpecificView(RunPlatform.All, typeof (TournamentTimerButtonView), "TournamentTimerButton")]
internal class TournamentTimerButtonView : GridTimerButtonMediator<TournamentTimerButtonViewModel>
{
    #region Unity handlers
    public override void OnClick()
    {
        var status = ViewModel.TournamentStatus;
        // Delayed rewards take priority unless the tournament is recalculating or has awarded
        // rewards. For example, delayed rewards while the status is ACTIVE open the old rewards
        // window instead of the map.
        if (ViewModel.HasDelayedRewards && status != DLFTournament.Status.RECALCULATING && status != DLFTournament.Status.REWARDS_AWARDED)
            ShowOldRewardWindow();
        else
        switch (status)
        {
            case DLFTournament.Status.ACTIVE:
                Use<IScreenMapServices>().ShowMapTournament();
                break;
            case DLFTournament.Status.RECALCULATING:
                DLFUtility.ShowTournamentCalculatingDialog();break;
            case DLFTournament.Status.REWARDS_AWARDED:
                Use<IGuiManager>().ShowDialog<DLFDialogTournamentRewardsMediator>().Init();
                break;
            // Any status not listed above shows the soon_tournament message in an OK dialog.
            default:
                Use<IGuiManager>()
                    .ShowDialog<DialogYesNoMediator>()
                    .InitOK(Locale.Instance.GetString("dlf_dialog_tournament_caption"),
                        Locale.Instance.GetString("soon_tournament"), "close", false);
                break;
        }
    }

    private void ShowOldRewardWindow()
    {
        var rewardIds = ViewModel.DelayedRewardsId;
        // The delayed reward ids from the view model are passed to the rewards dialog.
        Use<IGuiManager>().ShowDialog<DLFDialogTournamentRewardsMediator>().Init(rewardIds);
    }
    #endregion
}
