/*
 * Keeps a battle request and league flags across scene changes. EnqueueBattle stores the opponent
 * data and either starts at once or asks for the battle scene; BattleSceneLoaded then starts the
 * stored battle if one is waiting. The league show flag has to alternate between EnqueueShowLeague
 * and ClearShowLeague, and a repeated call throws InvalidOperationException.
 */
using System;
using Guilds.Models;

public class StartBattleProxy : ServiceBase, IStartBattleProxy
{
	private bool _leagueZoomMode;

	private bool _leagueEnqueued;

	public bool LeagueZoomMode
	{
		get
		{
			return _leagueZoomMode;
		}
	}

	public bool LeagueEnqueued
	{
		get
		{
			return _leagueEnqueued;
		}
	}

	public string BattleType { get; private set; }

	public UserId EnemyLeagueId { get; private set; }

	public string EnemyName { get; private set; }

	public UnityEngine.Texture EnemyAvatar { get; private set; }

	public UnityEngine.Texture PlayerAvatar { get; private set; }

	public bool BattleEnqueued { get; private set; }

	public void EnqueueBattle(string battleType, Guilds.Models.UserId enemyLeagueId, string enemyName, UnityEngine.Texture enemyAvatar, UnityEngine.Texture playerAvatar, bool leagueZoomMode)
	{
		BattleType = battleType;
		EnemyLeagueId = enemyLeagueId;
		EnemyName = enemyName;
		PlayerAvatar = playerAvatar;
		EnemyAvatar = enemyAvatar;
		_leagueZoomMode = leagueZoomMode;
		// In Battle the battle starts at once; from Main a scene switch is requested and the start
		// waits for BattleSceneLoaded. In any other scene the request is stored but nothing
		// starts.
		if (Locator.Updater.CurrentScene == GameScene.Battle)
		{
			EnterBattle();
		}
		else if (Locator.Updater.CurrentScene == GameScene.Main)
		{
			Locator.Updater.SwitchGameMode(GameScene.Battle, null);
			BattleEnqueued = true;
		}
	}

	public void EnqueueShowLeague()
	{
		if (_leagueEnqueued)
		{
			throw new InvalidOperationException("Show leaque event already enqueued!");
		}
		_leagueEnqueued = true;
	}

	public void ClearShowLeague()
	{
		if (!_leagueEnqueued)
		{
			throw new InvalidOperationException("No show leaque event enqueued!");
		}
		_leagueEnqueued = false;
	}

	public void ClearZoomMode()
	{
		_leagueZoomMode = false;
	}

	/// <summary>
	/// If no battle is waiting, the scene loaded for some other reason, so the league and
	/// tournament services are unblocked instead of starting a battle.
	/// </summary>
	public void BattleSceneLoaded()
	{
		if (BattleEnqueued)
		{
			EnterBattle();
		}
		else
		{
			this.Use<IServiceExecutor>().UnblockService(CustomService.League);
			this.Use<IServiceExecutor>().UnblockService(CustomService.Tournament);
		}
	}

	/// <summary>
	/// Uses the data stored by EnqueueBattle, then clears BattleEnqueued so a later
	/// BattleSceneLoaded does not start the same battle again.
	/// </summary>
	private void EnterBattle()
	{
		DLFBattleManagerViewController battleManager = Container.Use<DLFBattleManagerViewController>();
		DLFBattleResourcesLoader resourceLoader = Container.Use<DLFBattleResourcesLoader>();
		battleManager.StartInitBattle(BattleType, EnemyLeagueId, EnemyName, EnemyAvatar, resourceLoader);
		BattleEnqueued = false;
	}
}
