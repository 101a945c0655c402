/// <summary>
/// Opens the screen map in normal, league, tournament or object-transfer modes, or closes it and
/// goes home. It initializes separately for the map and battle scenes and holds the league mediator
/// and dragon preview camera.
/// </summary>
public interface IScreenMapServices : IViewService, IResettable {
	
	DLFScreenLeagueMediator ScreenMap { get; }
	
	bool ScreenMapOpened { get; }

	bool NeedShowTournamentWindow { get; }

	int GetBattleCost(string battleType);
	
	void ShowMap(bool prewarm = false);
    void ShowLeague();
	void ShowMapInTransferMode(IMovableObject objectToMove);
	void ShowMapTournament();

	void GoHome();
	void CloseMap();

	void InitInMapScene();
	void InitInBattleScene();

    void SetScreenMap(DLFScreenLeagueMediator screenMap);

    DragonPreviewCamera DragonPreviewCamera { get; }
}
