/// <summary>
/// State that outlives a scene switch: which window the battle scene opens, the last battle type
/// and whether the player screen is shown. It is not reset when scenes change.
/// </summary>
public class GameStateService : ServiceBase, IGameStateService
{
	public GameStateService()
	{
		ShowScreenPlayer = true;
	}

	public EventOnBattleSceneStart PreviousBattleSceneWindow { get; set; }

	public EventOnBattleSceneStart OpenBattleSceneWindowType { get; set; }

	public string LastBattleType { get; set; }

	public bool ShowScreenPlayer { get; set; }
}
