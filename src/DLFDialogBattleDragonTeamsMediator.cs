using UnityEngine;
using Garsatia.Core.Config;
using System.Linq;
using System;
using System.Collections.Generic;
using Garsatia.Gui;

/// <summary>
/// Preview dialog for both teams; it only closes itself and hands the choice back through the
/// callbacks given to Init.
/// </summary>
public class DLFDialogBattleDragonTeamsMediator : ViewBase
{
	// компоненты для обращения в инспекторе
	[SerializeField]
	private UIButton 	mCloseButton; 			// кнопка закрывания превью экрана конфигов команды дракона
	[SerializeField]
	private DLFBattleDragonTeam mPlayerTeam;	
	[SerializeField]
	private DLFBattleDragonTeam mEnemyTeam;
	[SerializeField]
	private UIButton	mStartBattleButton;		// кнопка начала боя с этой командой

	// коллбеки на клики и сами списки драконов
	private 	Action<bool>  teamConfigCallback;
	private 	Action<bool>  teamRandomCallBack;
	private 	Action 		  startBattleCallback;
	private 	List<DLFBattleDragonModel>	playerTeam;
	private 	List<DLFBattleDragonModel>	enemyTeam;

	public override void OnCreate()
	{
		Events.Map(mCloseButton.onClick, Close);
	}

	public void Init(	List<DLFBattleDragonModel> _playerTeam, 
		List<DLFBattleDragonModel> _enemyTeam,
		Action<bool>  _configCallback,
		Action<bool>  _randomCallBack,
		Action        _startCallback)
	{
		// функция вызываемая при клике на кнопку настройки команды
		teamConfigCallback 		= _configCallback;
		startBattleCallback 	= _startCallback;
		teamRandomCallBack 		= _randomCallBack;

		Events.Map(mStartBattleButton.onClick, OnStartBattleClick);

		playerTeam = _playerTeam;
		enemyTeam  = _enemyTeam;
		mPlayerTeam.Init(true, playerTeam, OnTeamConfigClick, OnTeamRandomClick);
		mEnemyTeam.Init(false, enemyTeam, OnTeamConfigClick, OnTeamRandomClick);
	}

	/// <summary>
	/// The dialog is closed before the callback runs, so the owner can open the team setup without
	/// this one still on screen.
	/// </summary>
	private void OnTeamConfigClick(bool _is_player)
	{
		// закрываем данное всплывающее окно
		base.Close ();
		// отправляем сигнал владельцу окна о том, что нужно открыть настройки команды
		teamConfigCallback (_is_player);
	}

	public void OnTeamRandomClick(bool _is_player)
	{
		// закрываем данное всплывающее окно
		base.Close ();
		// отправляем сигнал владельцу окна о том, что нужно сделать рандомную команду
		teamRandomCallBack (_is_player);
	}

	// начать битву
	private void OnStartBattleClick()
	{
		// если какая-то из команд пуста - даем ничего не делать и просто выходим
		if (playerTeam == null || enemyTeam == null || playerTeam.Count < 1 || enemyTeam.Count < 1)
		{
			return;
		}

		// This goes to base.Close so the override below, which also switches to the main scene, is
		// not run when a battle starts.
		base.Close ();
		startBattleCallback ();
	}


	public override ViewType ViewType 
	{
		get { return ViewType.Dialog; }
	}

	/// <summary>
	/// Closing by the close button leaves the battle flow: authentication is skipped and the game
	/// returns to the main scene.
	/// </summary>
	public override void Close()
	{
		base.Close ();
		Locator.Updater.SkipAuthentication = true;
		Locator.Updater.SwitchGameMode(GameScene.Main);
	}
}
