using UnityEngine;

/// <summary>
/// The world map (league screen) lives in the battle scene: opening it switches to that scene with
/// the window to show, closing it goes back to the main scene.
/// </summary>
public class ScreenMapServices : ServiceBase, IScreenMapServices
{
	private bool _inBattleScene;
	private DragonPreviewCamera _dragonPreviewCamera;

	public DLFScreenLeagueMediator ScreenMap { get; private set; }

	public bool ScreenMapOpened
	{
		get { return _inBattleScene && ScreenMap != null; }
	}

	public bool NeedShowTournamentWindow
	{
		get
		{
			var window = Use<IGameStateService>().OpenBattleSceneWindowType;
			return window == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_MAIN_TAB
				|| window == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_ENEMY_TAB
				|| window == EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_TOP_USERS_TAB;
		}
	}

	public DragonPreviewCamera DragonPreviewCamera
	{
		get
		{
			if (_dragonPreviewCamera == null)
			{
				_dragonPreviewCamera = Object.FindObjectOfType<DragonPreviewCamera>();
			}
			return _dragonPreviewCamera;
		}
	}

	public int GetBattleCost(string battleType)
	{
		var dataCenter = Use<IDataCenter>();
		switch (battleType)
		{
			case DLFBattleType.BATTLE_TOURNAMENT_SIMPLE:
				return dataCenter.PlayerModel.Tournament.Config.NormalAttackEnergyCost;
			case DLFBattleType.BATTLE_TOURNAMENT_FORCED:
				return dataCenter.PlayerModel.Tournament.Config.PowerAttackEnergyCost;
			default:
				return dataCenter.Definitions.DLFCommonDefinition.LeagueBattleEnergyCost;
		}
	}

	/// <summary>
	/// A prewarm call only prepares; the map opens on a call without it.
	/// </summary>
	public void ShowMap(bool prewarm = false)
	{
		if (prewarm || ScreenMapOpened)
			return;
		OpenInBattleScene(EventOnBattleSceneStart.NONE);
	}

	public void ShowLeague()
	{
		if (ScreenMapOpened)
		{
			ScreenMap.OpenLeague();
			return;
		}
		OpenInBattleScene(EventOnBattleSceneStart.OPEN_LEAGUE);
	}

	public void ShowMapInTransferMode(IMovableObject objectToMove)
	{
		Use<IObjectTransferService>().PutObject(objectToMove);
		ShowMap();
	}

	public void ShowMapTournament()
	{
		if (ScreenMapOpened)
		{
			ScreenMap.OpenTournamentWindow();
			return;
		}
		OpenInBattleScene(EventOnBattleSceneStart.OPEN_TOURNAMENT_WINDOW_MAIN_TAB);
	}

	/// <summary>
	/// Returns to the player's own map when another player's map is shown.
	/// </summary>
	public void GoHome()
	{
		if (Use<ISocialManager>().IsAtHome)
			return;
		Use<ISwitchRoomController>().SwitchRoom(Use<IConfig>().UserId);
	}

	public void CloseMap()
	{
		if (!_inBattleScene)
			return;
		Use<ISceneUpdater>().SwitchGameMode(GameScene.Main);
	}

	public void InitInMapScene()
	{
		_inBattleScene = false;
		ScreenMap = null;
		_dragonPreviewCamera = null;
	}

	public void InitInBattleScene()
	{
		_inBattleScene = true;
		_dragonPreviewCamera = null;
	}

	public void SetScreenMap(DLFScreenLeagueMediator screenMap)
	{
		ScreenMap = screenMap;
	}

	public void Reset()
	{
		ScreenMap = null;
		_dragonPreviewCamera = null;
	}

	private void OpenInBattleScene(EventOnBattleSceneStart window)
	{
		Use<ISceneUpdater>().SwitchGameMode(GameScene.Battle, window);
	}
}
