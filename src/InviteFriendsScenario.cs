using System.Collections.Generic;

/// <summary>
/// Sends the Facebook invitation of its view model; the network's dialog does the rest.
/// </summary>
public class InviteFriendsScenario : ScenarioBase<InviteFriendsVM>
{
	public override IEnumerable<IScenarioStep> Scenario()
	{
		ViewModel.Invite();
		yield break;
	}
}
