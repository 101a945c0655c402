/*
 * Shows the enemies tab of the tournament dialog: the player's win streak, icons for the current
 * dragon team and one attack row per enemy from the view model. The rows are destroyed and rebuilt
 * on every Refresh and whenever the bound Enemies list changes. Attack presses leave through
 * OnFightSelected as a battle-type string together with the enemy's id and name. Every change-team
 * button and team icon opens the same team selection dialog, and the icons are redrawn when the
 * player's team changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFEnemiesTabElementMediator), "DLFEnemiesTabElement")]
public class DLFEnemiesTabElementMediator : DLFTournamentTabBase<EnemiesTabVM>
{
	[SerializeField] private GameObject mEnemyListElementPrefab;
    [SerializeField] UILabel mWinStreakCounterLabel;
    [SerializeField] UILabel mWinStreakCounterTimerLabel;
    [SerializeField] GameObject mWinStreakZeroCountPanel;
    [SerializeField] GameObject mWinStreakNoZeroCountPanel;
    /// <summary>
    /// Icons are matched to team slots by index; icons beyond the team size stay hidden.
    /// </summary>
    [SerializeField] List<DLFDragonLeagueTeamListElement> mDragonTeamIcons;
    [SerializeField] UIButton mButtonChangeDragons;
    [SerializeField] UIButton mButtonChangeExistingDragons;
    [SerializeField] UIGrid mEnemyesGrid;
    [SerializeField]
    List<DLFEnemyesSelectionListElementMediator> mEnemyesList = new List<DLFEnemyesSelectionListElementMediator>();

    [SerializeField]
    DLFWinStreakTimer mWinStreakTimer;

    [SerializeField] UIScrollView ScrollPanel;

	/// <summary>
	/// Arguments: battle type, enemy id, enemy name and avatar; this class always passes null for
	/// the avatar.
	/// </summary>
	public Action<string, UserId, string, Texture> OnFightSelected;

	/// <summary>
	/// The player-team subscription made here is removed in OnDispose.
	/// </summary>
	private void Awake()
	{
		Events.Map(mButtonChangeDragons.onClick, OnChangeDragons);
		Events.Map(mButtonChangeExistingDragons.onClick, OnChangeDragons);
		mDragonTeamIcons.ForEach(item => Events.Map(item.GetComponent<UIButton>().onClick, () =>
		{
			OnChangeDragons();
		}));

        mWinStreakTimer.OnWinStreakReset += Refresh; 
		Locator.Player.OnTeamChanged += UpdateDragonTeamView;

	}

	protected override void PrepareBindings()
	{
		base.PrepareBindings();
		// Binding Enemies means a change to the view model's list goes through the setter and
		// rebuilds the rows.
		Bind(() => Enemies, vm => vm.Enemies);
	}

	/// <summary>
	/// Exactly one of the two win-streak panels is active, depending on whether the streak is zero.
	/// </summary>
	public override void Refresh()
	{
		mWinStreakCounterLabel.text = Locator.Player.Tournament.Model.WinningStreakCount.ToString();

		NGUITools.SetActive(mWinStreakNoZeroCountPanel, Locator.Player.Tournament.Model.WinningStreakCount > 0);
		NGUITools.SetActive(mWinStreakZeroCountPanel, Locator.Player.Tournament.Model.WinningStreakCount == 0);

		UpdateDragonTeamView();
		FillEnemies(ViewModel.Enemies.ToList());
	}

	public IEnumerable<DLFTournamentEnemyModel> Enemies
	{
		get { return ViewModel.Enemies; }

		set { FillEnemies(value.ToList()); }
	}

	/// <summary>
	/// Old rows are unsubscribed and destroyed first, so no handler stays attached to a destroyed
	/// row. The grid is then repositioned and the scroll view reset.
	/// </summary>
	private void FillEnemies(List<DLFTournamentEnemyModel> enemies)
	{
        foreach (var el in mEnemyesList)
        {
			el.OnPressAttackEvent -= OnPressAttack;
			el.OnPressForceAttackEvent -= OnPressForceAttack;
			NGUITools.SetActive(el.gameObject, false);
			Destroy(el.gameObject);
        }
        mEnemyesList.Clear();
        foreach(var enemy in enemies)
        {
			var listVM = ViewModel.CreateChildViewModel<DLFEnemyesSelectionListElementViewModel>();
            // First throws when an enemy has no matching entry in EnemiesUserInfoes, so every
            // enemy needs one.
            var userInfo = ViewModel.EnemiesUserInfoes.First(u => u.UserId == enemy.PlayerID);
			listVM.Setup(enemy, userInfo);

			var scrollListItem = Use<IGuiManager>().CreateView<DLFEnemyesSelectionListElementMediator>(mEnemyesGrid.gameObject, null, listVM);

            scrollListItem.OnPressAttackEvent += OnPressAttack;
            scrollListItem.OnPressForceAttackEvent += OnPressForceAttack;

            mEnemyesList.Add(scrollListItem);
        }
        
        mEnemyesGrid.enabled = true;
        mEnemyesGrid.Reposition();
		mEnemyesGrid.repositionNow = true;
        ScrollPanel.ResetPosition();
	}

	/// <summary>
	/// Does nothing while the tournament is inactive. Example: team ids [a, b] with three icons
	/// shows icons 0 and 1 and hides icon 2. An id that is missing from the dragon pool also leaves
	/// its icon hidden.
	/// </summary>
	public void UpdateDragonTeamView()
	{
		if (!Locator.Player.Tournament.IsActive)
		{
			return;
		}

		var dragonsPool = Locator.GlobalModel.ModelsPool.BattleDragons;
		var haveTeam = Locator.Player.HasTeam;

		mButtonChangeExistingDragons.gameObject.SetActive(haveTeam);
		mButtonChangeDragons.gameObject.SetActive(!haveTeam);

		mDragonTeamIcons.ForEach(icon => icon.gameObject.SetActive(false));
        
		List<int> dragonsInTeam = ViewModel.BattleTeam;

        for (int i = 0; i < mDragonTeamIcons.Count; i++)
        {
			if (i < dragonsInTeam.Count)
			{
                var battleDragon = dragonsPool.FirstOrDefault(x =>x.ItemId == dragonsInTeam[i]);
				if (battleDragon != null)
				{
					mDragonTeamIcons[i].gameObject.SetActive(true);
					mDragonTeamIcons[i].SetDragon(battleDragon);
				}
			}
		}

	    ViewModel.UpdateDragonTeamView();
	}

	/// <summary>
	/// Records the enemy tab so that OnTournamentUpdateComplete reopens it after the battle; the
	/// forced variant below differs only in its battle-type string.
	/// </summary>
	private void OnPressAttack(DLFTournamentEnemyModel enemy)
	{
		ViewModel.OpenBattleSceneWindowType = EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_ENEMY_TAB;
		if (OnFightSelected != null)
		{
			OnFightSelected.Invoke("tournament_battle_simple", enemy.PlayerID, enemy.Name, null);
		}
	}

	private void OnPressForceAttack(DLFTournamentEnemyModel enemy)
	{
		ViewModel.OpenBattleSceneWindowType = EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_ENEMY_TAB;
		if (OnFightSelected != null)
		{
			OnFightSelected.Invoke("tournament_battle_forced", enemy.PlayerID, enemy.Name, null);
		}
	}

	/// <summary>
	/// Opens the team dialog for the given dragonId; OnChangeDragons does the same with 0.
	/// Approving in the dialog redraws the team icons.
	/// </summary>
	public void OnChangeDragon(int dragonId)
	{
		UserEventLog.LogEvent(UserEventType.dlf, 1, "change_team_button_clicked");
		var dialog = GuiManager.I.ShowDialog<DLFDialogSelectDragonsTeamMediator>(null, null, ShowMethod.AddFront, null);
		dialog.OnApprove += UpdateDragonTeamView;
		dialog.Initialize(dragonId);
	}

	public void OnChangeDragons()
	{
		UserEventLog.LogEvent(UserEventType.dlf, 1, "change_team_button_clicked");
		var dialog = GuiManager.I.ShowDialog<DLFDialogSelectDragonsTeamMediator>(null, null, ShowMethod.AddFront, null);
		dialog.OnApprove += UpdateDragonTeamView;
		dialog.Initialize(0);
	}

    /// <summary>
    /// Drops the outer listener and detaches from the player and the rows before the base dispose.
    /// </summary>
    protected override void OnDispose()
    {
		OnFightSelected = null;

		if (Locator.Player != null)
		{
			Locator.Player.OnTeamChanged -= UpdateDragonTeamView;
		}


		if (mEnemyesList != null)
        {
            foreach (var el in mEnemyesList)
            {
				el.OnPressAttackEvent -= OnPressAttack;
				el.OnPressForceAttackEvent -= OnPressForceAttack;
            }
        }
        base.OnDispose();
    }
}
