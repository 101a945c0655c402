/// <summary>
/// Outside battle, while the league has not finished, asks shared logic to update the league and
/// completes on OnLeagueUpdated, after unsubscribing; otherwise completes at once.
/// </summary>
public class UpdateLigueTask : ContainerAsyncTask
{
	public UpdateLigueTask()
	{
	}

	public override void Start()
	{
		base.Start();
		if (Container.Use<ISceneUpdater>().CurrentScene != GameScene.Battle && !DLFLeagueVeiwManagerController.CheckLeagueFinish())
		{
			Locator.Player.League.OnLeagueUpdated += OnLeagueUpdateCompleted;
			DLFSharedLogicCommands.UpdateLeague(false);
		}
		else
		{
			CallComplete();
		}
	}

	private void OnLeagueUpdateCompleted()
	{
		Locator.Player.League.OnLeagueUpdated -= OnLeagueUpdateCompleted;
		CallComplete();
	}
}
