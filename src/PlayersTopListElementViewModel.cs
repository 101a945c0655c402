/*
 * Row view model whose job is building the guild drop-down for a clicked leaderboard row.
 */
using Guilds.Models;
using Guilds.Models.Services;
using UnityEngine;

internal class PlayersTopListElementViewModel : ViewModelBase
{
	public PlayersTopListElementViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	public DropDownGuildScenarioViewModel CreateDropDownVM(UserId hybridId, string name)
	{
		// Builds a drop-down for the Top screen that opens to the right with a middle arrow, is
		// bound to the given user id and name, and has the Visit and InviteInGuild buttons
		// combined as flags.
		DropDownGuildScenarioViewModel dropDownGuildScenarioViewModel = new DropDownGuildScenarioViewModel(ScreenName.Top, _container, _viewModelFactory);
		dropDownGuildScenarioViewModel.Initialize(null, null, DropDownSide.Right, ArrowAlign.Middle);
		dropDownGuildScenarioViewModel.HybridId = hybridId;
		dropDownGuildScenarioViewModel.UserName = name;
		dropDownGuildScenarioViewModel.AddStandartButtons(DropDownGuildScenarioViewModel.StandartButton.Visit | DropDownGuildScenarioViewModel.StandartButton.InviteInGuild);
		return dropDownGuildScenarioViewModel;
	}
}
