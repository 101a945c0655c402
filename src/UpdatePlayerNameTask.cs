/// <summary>
/// Brings the saved player name in line with the social network names once the game state is
/// loaded.
/// </summary>
public class UpdatePlayerNameTask : ContainerTask
{
	public UpdatePlayerNameTask()
	{
	}

	public override void Start()
	{
		base.Start();
		Container.Use<IPlayerNameProvider>().UpdatePlayerName();
		// The player's own entries of the leaderboards, the same user infos that the info cache
		// keeps from the player_info asked before the name was set, take the player's data again.
		SocialManager.Instance.UpdateSelfInfo();
	}
}
