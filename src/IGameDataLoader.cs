/*
 * Contract for loading and saving game data on a server. Init, SwitchRoom and immediate saves
 * return ServerLoaderTask objects, and single actions are uploaded or saved in a batch. Progress
 * is reported through status, reload, send-complete, completion and timer-failure events.
 */
using System;
using Guilds.Models;

public interface IGameDataLoader : IViewService, IResettable, IServiceBase
{
	event Action<string> StatusChanged;

	event Action<string> OnReload;

	event Action<bool> OnSendActionsCompleted;

	event Action onComplete;

	event Action onTimerFail;

	ServerLoaderTask SaveGameDataImmidiately(bool force = false);

	void UploadAction(GameAction action);

	bool SwitchRoomInProgress
	{
		get;
		set;
	}

	GameAction FirstSharedAction
	{
		get;
	}

	ServerLoaderTask Init();

	ServerLoaderTask SwitchRoom(UserId hybridId);

	void UnusedServicesHandler(ATask task);

	void SaveActions();

	void Update();
}
