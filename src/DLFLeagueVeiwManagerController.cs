/*
 * Drives the league screen. Init starts HOTween, shows the league-finished dialog when every enemy
 * is defeated, then finds or opens the league screen and opens the player screen once. The league
 * mediator it keeps is used later to hide the screen, refresh the energy slider, close tournament
 * dialogs, or redraw the dragon team when the player's team changes. That team subscription is
 * made in Awake and removed in DisposeBehaviour, each only when a player exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class DLFLeagueVeiwManagerController : DLFBehaviour, IViewService
{
    #region interface

    public DLFScreenLeagueMediator mLeagueMediator { get; private set; }
    private ILeagueBackground mLeagueBackground;

    private ScreenPlayerMediator mScreenPlayer;

    protected override void Awake()
    {
        if (Locator.Player != null)
            Locator.Player.OnTeamChanged += OnUpdateDragonTeamView;
        base.Awake();
    }

    public void Init()
    {
        Holoville.HOTween.HOTween.Init(false, false, true);

        if (CheckLeagueFinish())
            ShowLeagueFinish();

        Show();
    }

    /// <summary>
    /// True only when the league has at least one enemy and all of them are defeated, for example 5
    /// of 5; an empty league gives false.
    /// </summary>
    public static bool CheckLeagueFinish()
    {
        if (Locator.Player == null)
            return false;
        List<DLFEnemyModel> defeated = Locator.Player.League.GetDefeated();
        return Locator.Player.League.Enemies.Count > 0 && defeated.Count == Locator.Player.League.Enemies.Count;
    }

    private void Show()
    {
        // On a repeated Show the previous mediator is refreshed, then replaced by whichever league
        // screen is found or opened.
        if(mLeagueMediator != null)
            mLeagueMediator.Refresh();

        mLeagueMediator = FindObjectOfType<DLFScreenLeagueMediator>();

        if (mLeagueMediator == null)
            mLeagueMediator = Container.Use<IGuiManager>().ShowScreen<DLFScreenLeagueMediator>(hideOthers: false);
        
        if (mScreenPlayer == null)
        {
            mScreenPlayer = Container.Use<IGuiManager>().ShowScreen<ScreenPlayerMediator>();
            mScreenPlayer.Init();
        }
        
    }

    private void ShowLeagueFinish()
    {
        // Does nothing if the finished dialog is already the current one.
        if (GuiManager.I.Dialog.Current is DLFDialogLeagueFinishedMediator)
            return;
        // StartTime and the clock are in milliseconds, so 90000 elapsed logs 90 seconds; a
        // StartTime of 0 skips logging.
        if (Locator.Player.League.StartTime > 0)
            UserEventLog.LogEvent(UserEventType.Fight_league,
                (float)((TimeProvider.Instance.GetTime() - Locator.Player.League.StartTime) / 1000d),
                Locator.Player.League.Stage.ToString(), "time_complete");
        DLFDialogLeagueFinishedMediator dialogMediator = GuiManager.I.ShowDialog<DLFDialogLeagueFinishedMediator>();
        dialogMediator.Init();
    }

    /// <summary>
    /// This method, IsAnimateEnergy, CloseTournamentAndLeagueDialogs and OnUpdateDragonTeamView all
    /// assume Show has already set mLeagueMediator.
    /// </summary>
    public void Hide()
    {
        mLeagueMediator.Close();
    }

    public bool IsAnimateEnergy()
    {
        return mLeagueMediator.mBattleEnergySliderMediator.IsEnergyAnimated;
    }

    public void CloseTournamentAndLeagueDialogs()
    {
        // With a tournament open, its energy animation stops, its battle dialog is saved and it
        // closes; otherwise the league blocker and energy animation are hidden.
        if (mLeagueMediator.TournamentMediator != null)
        {
            mLeagueMediator.TournamentMediator.mEnergyLable.HideAnimateEnergy();
            mLeagueMediator.TournamentMediator.SaveCurrentBattleDialog();
            mLeagueMediator.TournamentMediator.Close();
        }
        else
        {
            mLeagueMediator.ShowBlocker(false);
            mLeagueMediator.mBattleEnergySliderMediator.HideAnimateEnergy();
        }
    }

    public void OnUpdateDragonTeamView()
    {
        mLeagueMediator.UpdateDragonTeamView();
    }

    public void ShowEnergyLabel(bool _state)
    {
        // No mediator means nothing to update; a true state also refreshes the slider after making
        // it usable.
        if (mLeagueMediator == null)
            return;

        mLeagueMediator.mBattleEnergySliderMediator.IsUseable = _state;
        if (_state)
        {
            mLeagueMediator.mBattleEnergySliderMediator.Refresh();
        }
        
    }

    protected override void DisposeBehaviour()
    {
        mLeagueMediator = null;
        if (Locator.Player != null)
            Locator.Player.OnTeamChanged -= OnUpdateDragonTeamView;
        base.DisposeBehaviour();
    }
    #endregion
}
