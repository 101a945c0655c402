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

	private bool _showScreenPlayer;

	public bool ShowScreenPlayer
	{
		get { return _showScreenPlayer; }
		set
		{
			_showScreenPlayer = value;
			// The constructor's first value is set before the container exists.
			if (Container != null)
				Use<IEventDispatcher>().Publish(new Assets.Scripts.Events.ScreenPlayerVisibilityChanged());
		}
	}
}
