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
		if (Locator.Player == null)
		{
			throw new Exception("Не проинициализировалась боевка");
		}
		// An empty visit id means the player is at home, so managers are created right away.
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
			// Clears the visit id and switches back to the player's own room before creating
			// managers.
			Locator.VisitUserHybridId = Guilds.Models.UserId.Empty;
			Locator.SharedController.OnSwitchRoomCompleted += OnSwitchRoomCompleted;
			Locator.SharedController.SwitchRoom(Container.Use<IConfig>().UserId);
		}
	}

	private void OnSwitchRoomCompleted()
	{
		DebugLogs.D.LogError("Common", "OnSwitchRoomCompleted");
		Locator.SharedController.OnSwitchRoomCompleted -= OnSwitchRoomCompleted;
		// After a room switch managers are created only if the locale is ready; the task completes
		// either way, possibly without managers.
		if (Locale.IsInitialized)
		{
			CreateManagers();
		}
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

	/// <summary>
	/// Reuses a registered controller, otherwise instantiates the prefab and registers it; Init
	/// runs on either path.
	/// </summary>
	private void CreateLeagueManager()
	{
		DLFLeagueVeiwManagerController dLFLeagueVeiwManagerController = Container.Use<DLFLeagueVeiwManagerController>();
		if (dLFLeagueVeiwManagerController == null)
		{
			GameObject gameObject = Container.Use<IResourceStorage>().Get<GameObject>("DLFLeagueManager");
			if (gameObject == null)
			{
				DebugLogs.D.LogError("Resources", "Can't load DLFLeagueManager");
				// Returns without Init when the prefab cannot be loaded; only an error is logged.
				return;
			}
			GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject);
			if (gameObject2 != null)
			{
				dLFLeagueVeiwManagerController = gameObject2.GetComponent<DLFLeagueVeiwManagerController>();
				Container.RegisterInstance(dLFLeagueVeiwManagerController);
			}
		}
		if (dLFLeagueVeiwManagerController != null)
		{
			dLFLeagueVeiwManagerController.Init();
		}
	}

	/// <summary>
	/// Same lookup as the league manager but with no Init call.
	/// </summary>
	private void CreateBattleManager()
	{
		DLFBattleManagerViewController dLFBattleManagerViewController = Container.Use<DLFBattleManagerViewController>();
		if (dLFBattleManagerViewController == null)
		{
			GameObject gameObject = Container.Use<IResourceStorage>().Get<GameObject>("DLFBattleManagerView");
			if (gameObject == null)
			{
				DebugLogs.D.LogError("Resources", "Can't load DLFBattleManagerView");
				return;
			}
			GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject);
			if (gameObject2 != null)
			{
				dLFBattleManagerViewController = gameObject2.GetComponent<DLFBattleManagerViewController>();
				Container.RegisterInstance(dLFBattleManagerViewController);
			}
		}
	}
}
