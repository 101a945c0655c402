/*
 * Finishes battle scene setup and completes the task only once battle and league managers exist,
 * or once the player is back in their own room. A player at home gets the managers at once, the
 * start proxy is told the scene is loaded, and the task completes in the same call. A player
 * visiting someone else is first switched to their own room, and the managers are built in the
 * room switch callback. Managers already registered in Container are reused rather than
 * instantiated again.
 */
using System;
using UnityEngine;

public class ContinueInitializeBattleSceneTask : ContainerAsyncTask
{
	public ContinueInitializeBattleSceneTask()
	{
	}

	public override void Start()
	{
		base.Start();
		// Fails the whole task when no player model exists, before any room or manager work.
		if (Locator.Player == null)
		{
			throw new Exception("Не проинициализировалась боевка");
		}
		// An empty visit id means the player is in their own room, so setup can finish
		// synchronously.
		if (Locator.VisitUserHybridId.IsEmpty)
		{
			CreateManagers();
			Container.Use<IStartBattleProxy>().BattleSceneLoaded();
			UserEventLog.LogEvent(UserEventType.dlf, 1f, "battle_scene_loading_end");
			CallComplete();
		}
		else
		{
			DebugLogs.D.LogError("Common", "Start battle when not at home");
			// The visit id is cleared before switching, so a later Start on this task takes the
			// at-home branch.
			Locator.VisitUserHybridId = Guilds.Models.UserId.Empty;
			Locator.SharedController.OnSwitchRoomCompleted += OnSwitchRoomCompleted;
			Locator.SharedController.SwitchRoom(Container.Use<IConfig>().UserId);
		}
	}

	private void OnSwitchRoomCompleted()
	{
		DebugLogs.D.LogError("Common", "OnSwitchRoomCompleted");
		// Unsubscribes first so that a later room switch does not run creation and CallComplete a
		// second time.
		Locator.SharedController.OnSwitchRoomCompleted -= OnSwitchRoomCompleted;
		if (Locale.IsInitialized)
		{
			CreateManagers();
		}
		// Completes even when the locale is not ready and no managers were made, so the queue is
		// not left waiting.
		CallComplete();
	}

	/// <summary>
	/// The battle manager always (a fight picked on the league map starts in this scene); the
	/// league manager when no battle is queued.
	/// </summary>
	private void CreateManagers()
	{
		CreateBattleManager();
		if (!Container.Use<IStartBattleProxy>().BattleEnqueued)
		{
			CreateLeagueManager();
		}
	}

	private void CreateLeagueManager()
	{
		DLFLeagueVeiwManagerController leagueManager = Container.Use<DLFLeagueVeiwManagerController>();
		// Reuses a controller already registered in Container, so only the first call instantiates
		// the prefab.
		if (leagueManager == null)
		{
			GameObject prefab = Container.Use<IResourceStorage>().Get<GameObject>("DLFLeagueManager");
			if (prefab == null)
			{
				DebugLogs.D.LogError("Resources", "Can't load DLFLeagueManager");
				// A missing prefab is logged and Init is skipped, but CreateManagers still returns
				// normally.
				return;
			}
			GameObject leagueManagerObject = UnityEngine.Object.Instantiate(prefab);
			if (leagueManagerObject != null)
			{
				leagueManager = leagueManagerObject.GetComponent<DLFLeagueVeiwManagerController>();
				// Registering the new component lets later calls find it through Container.Use
				// instead of making another.
				Container.RegisterInstance(leagueManager);
			}
		}
		if (leagueManager != null)
		{
			// Init runs on a reused controller as well as on a new one.
			leagueManager.Init();
		}
	}

	private void CreateBattleManager()
	{
		// Same reuse-or-instantiate steps as the league manager, except that no Init call follows.
		DLFBattleManagerViewController battleManager = Container.Use<DLFBattleManagerViewController>();
		if (battleManager == null)
		{
			GameObject prefab = Container.Use<IResourceStorage>().Get<GameObject>("DLFBattleManagerView");
			if (prefab == null)
			{
				DebugLogs.D.LogError("Resources", "Can't load DLFBattleManagerView");
				return;
			}
			GameObject battleManagerObject = UnityEngine.Object.Instantiate(prefab);
			if (battleManagerObject != null)
			{
				battleManager = battleManagerObject.GetComponent<DLFBattleManagerViewController>();
				Container.RegisterInstance(battleManager);
			}
		}
	}
}
