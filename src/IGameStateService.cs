/// <summary>
/// Stores the battle scene window types, the last battle type and a screen player flag as settable
/// properties shared between callers.
/// </summary>
public interface IGameStateService : IServiceBase
{
	EventOnBattleSceneStart PreviousBattleSceneWindow
	{
		get;
		set;
	}

	EventOnBattleSceneStart OpenBattleSceneWindowType
	{
		get;
		set;
	}

	string LastBattleType
	{
		get;
		set;
	}

	bool ShowScreenPlayer
	{
		get;
		set;
	}
}
