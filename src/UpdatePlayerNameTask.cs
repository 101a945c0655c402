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
	}
}
