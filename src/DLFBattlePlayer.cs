/*
 * Replays the current battle's log entries as commands, one at a time, on dragons spawned for that
 * battle. Init spawns the player and enemy dragons under their pivots and adopts the battle's log
 * queue; StartPlayCommands subscribes to log changes and starts playback. Each dequeued entry's
 * key selects a command type, the command is built from the entry's data and run, and its
 * completion callback clears the current command and plays the next entry. Clear unsubscribes,
 * stops coroutines and drops the dragon references, the current command and the queued entries.
 */
using System;
using System.Collections.Generic;
using DLFBattlePlayerCommands;
using DLFUtils;
using Guilds.Parsing;
using UnityEngine;

public class DLFBattlePlayer : DLFBehaviour
{
	/// <summary>
	/// Maps a log entry key to the command class built for it; entries whose key is absent here are
	/// skipped without playing anything.
	/// </summary>
	private readonly Dictionary<string, Type> mBattleCommands = new Dictionary<string, Type>
	{
		{
			"ACTION",
			typeof(DLFSkillCommand)
		},
		{
			"CHANGE_DRAGON",
			typeof(DLFChangeDragonCommand)
		},
		{
			"END_BATTLE",
			typeof(DLFEndBattleCommand)
		},
		{
			"LOGINFO_INIT_BATTLE",
			typeof(DLFBattleLogMessageInitBattleCommand)
		},
		{
			"LOGINFO_YOUR_LEAD",
			typeof(DLFBattleLogMessageBeginPlayerTurnCommand)
		},
		{
			"LOGINFO_ENEMY_LEAD",
			typeof(DLFBattleLogMessageBeginEnemyTurnCommand)
		},
		{
			"LOGINFO_DRAGON_ATTACK",
			typeof(DLFBattleLogMessageMakeSkillCommand)
		},
		{
			"LOGINFO_SPELL_ATTACK",
			typeof(DLFBattleLogMessageSkillApplyDamageCommand)
		},
		{
			"LOGINFO_PLAYER_CHANGE_DRAGON",
			typeof(DLFBattleLogMessagePlayerChangeDragonCommand)
		},
		{
			"LOGINFO_ENEMY_CHANGE_DRAGON",
			typeof(DLFBattleLogMessageEnemyChangeDragonCommand)
		},
		{
			"LOGINFO_PLAYER_CAST_SUPERSKILL",
			typeof(DLFBattleLogMessagePlayerCastSuperSkillCommand)
		},
		{
			"LOGINFO_AMULET_HEAL",
			typeof(DLFBattleLogMessageAmuletHealCommand)
		}
	};

	/// <summary>
	/// Init replaces this with the queue returned by GetBattleLogQueue, so Dequeue and Clear then
	/// act on that queue.
	/// </summary>
	private Queue<Pair<string, AJSValue>> mBattleLog = new Queue<Pair<string, AJSValue>>();

	private DLFCommandsBase mCurCommandInstance;

	private DLFBattleManagerViewController mBattleView;

	public int mCommandsCount => mBattleLog.Count;

	/// <summary>
	/// True while a command runs, which stops StartPlayNextCommand from starting a second one
	/// before OnPlayCommandComplete resets mCurCommandInstance.
	/// </summary>
	private bool mIsPlayCommandStarted => mCurCommandInstance != null;

	public Dictionary<string, DLFDragonController> mDragons { get; protected set; }

	public void Init(Transform _playerPivot, Transform _enemyPivot, DLFBattleManagerViewController _BattleView)
	{
		// Clear runs first so a previous battle's subscription, coroutines, dragons and queued
		// entries do not carry over.
		Clear();
		if (mDragons == null)
		{
			mDragons = new Dictionary<string, DLFDragonController>();
		}
		mBattleView = _BattleView;
		AddDragonToDictionary(Locator.Player.Battles.CurrentBattle.mCurPlayerDragon, _playerPivot);
		AddDragonToDictionary(Locator.Player.Battles.CurrentBattle.mCurEnemyDragon, _enemyPivot);
		mBattleLog = Locator.Player.Battles.CurrentBattle.GetBattleLogQueue();
	}

	public void StartPlayCommands()
	{
		if (Locator.Player == null)
		{
			return;
		}
		// Removing the handler before adding it keeps at most one AddCommands subscription when
		// this is called more than once.
		Locator.Player.Battles.CurrentBattle.OnBattleLogChanged -= AddCommands;
		Locator.Player.Battles.CurrentBattle.OnBattleLogChanged += AddCommands;
		StartPlayNextCommand();
	}

	/// <summary>
	/// Instantiates the prefab named by the battle model's dragon definition, parents it to the
	/// pivot with local position and rotation reset, and registers its controller under _id. Init
	/// must set mBattleView first, and Dictionary.Add throws if _id is already registered. Armor is
	/// applied only when the ShowArmor preference is on and the armor has a non-empty type id.
	/// </summary>
	public void AddDragonToDictionary(string _id, Transform _pivot)
	{
		DLFBattleDragonModel battleDragon = Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.Dragons[_id];
		string prefabName = battleDragon.mDragonDef.DragonPrefabName;
		GameObject dragonPrefab = ResourceStorage.Instance.Get<GameObject>(prefabName);
		if (dragonPrefab == null)
		{
			DebugLogs.D.LogError("Common", "DLFBattlePlayer AddDragonToDictionary not loaded prefab name:" + prefabName);
		}
		GameObject dragonObject = UnityEngine.Object.Instantiate(dragonPrefab);
		DLFUtility.SetGOParent(_pivot, dragonObject.transform, DLFUtility.EResetTransformFlags.LOCAL_POSITION | DLFUtility.EResetTransformFlags.LOCAL_ROTATION);
		DLFDragonController dragonController = dragonObject.GetComponent<DLFDragonController>();
		dragonController.Init(mBattleView.MainBattleCamera);
		mDragons.Add(_id, dragonController);
		if (PlayerPreferences.ShowArmor && battleDragon.armor != null && !string.IsNullOrEmpty(battleDragon.armor.type_id))
		{
			ArmorDefinition armor = Locator.GlobalModel.Definitions.Armors.GetArmor(battleDragon.armor.type_id);
			dragonController.SetArmor(armor.SetUrl);
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException if _id was never registered.
	/// </summary>
	public void RemoveDragonFromDictionary(string _id)
	{
		UnityEngine.Object.Destroy(mDragons[_id].gameObject);
		mDragons.Remove(_id);
	}

	public void Clear()
	{
		if (Locator.Player != null && Locator.Player.Battles != null && Locator.Player.Battles.CurrentBattle != null)
		{
			Locator.Player.Battles.CurrentBattle.OnBattleLogChanged -= AddCommands;
		}
		StopAllCoroutines();
		if (mDragons != null)
		{
			mDragons.Clear();
		}
		mCurCommandInstance = null;
		mBattleLog.Clear();
	}

	/// <summary>
	/// Handler for OnBattleLogChanged: the entry is queued, and it starts playing right away only
	/// if no command is running.
	/// </summary>
	public void AddCommands(Pair<string, AJSValue> _newCommand)
	{
		mBattleLog.Enqueue(_newCommand);
		StartPlayNextCommand();
	}

	private void StartPlayNextCommand()
	{
		// Outside the battle scene, entries stay queued until a later AddCommands or
		// StartPlayCommands call.
		if (Locator.Updater.CurrentScene != GameScene.Battle || Locator.Player == null)
		{
			return;
		}
		if (!mIsPlayCommandStarted && mBattleLog.Count > 0)
		{
			PlayCommand();
		}
	}

	private void OnPlayCommandComplete()
	{
		mCurCommandInstance = null;
		if (base.gameObject != null)
		{
			StartPlayNextCommand();
		}
	}

	private void PlayCommand()
	{
		if (mBattleLog == null || mBattleLog.Count == 0)
		{
			return;
		}
		Pair<string, AJSValue> pair = mBattleLog.Dequeue();
		// A null entry or an unknown key goes straight to OnPlayCommandComplete, which moves on to
		// the next entry, so a run of unknown entries is drained through recursive calls.
		if (pair != null && mBattleCommands.ContainsKey(pair.Key))
		{
			CreateCommandObject(mBattleCommands[pair.Key], pair.Data);
		}
		else
		{
			OnPlayCommandComplete();
		}
	}

	private void CreateCommandObject(Type _sourceType, AJSValue _commandData)
	{
		DLFCommandsBase command = null;
		// Entries without data use the parameterless constructor; the rest are built from their
		// data by the IModelParser service.
		if (_commandData == null)
		{
			command = (Activator.CreateInstance(_sourceType) as DLFCommandsBase);
		}
		else
		{
			try
			{
				command = (DLFCommandsBase)this.Use<IModelParser>().Parse(_sourceType, _commandData);
			}
			catch (Exception ex)
			{
				DebugLogs.D.LogError("Common", "Exception in DLFBattlePlayer.CreateCommandObject on _commandData = " + _commandData);
				// Logged and rethrown; mCurCommandInstance stays null here, so a later AddCommands
				// can resume playback.
				throw ex;
			}
		}
		// Set before PlayCommand so that a command completing synchronously clears it in its
		// callback. If it were set afterwards, it would overwrite that reset and block every later
		// entry.
		mCurCommandInstance = command;
		command.PlayCommand(this, mBattleView, OnPlayCommandComplete, base.Container);
	}

	private string GetDragonNameByBattleId(string _dragon_Id)
	{
		return Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.Dragons[_dragon_Id].Dragonname;
	}

	protected override void DisposeBehaviour()
	{
		Clear();
		base.DisposeBehaviour();
	}
}
