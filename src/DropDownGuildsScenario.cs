/*
 * Scenario for the guild drop-down. It binds to the view model's StandartActionRequired, and the
 * bound setter opens the guild info dialog or a yes/no invite confirmation. After the drop-down
 * closes, a selected standard button is passed to UseStandartActions. If that leaves a yes/no
 * dialog current, the scenario waits for it before handing the selection to the acceptor.
 */
using Guilds.Models.Services;
using System;
using System.Collections.Generic;
using Guilds.SharedLogic;

internal class DropDownGuildsScenario : DropDownButtonScenario<DropDownGuildScenarioViewModel>
{
	const string InviteTitle = "invite_to_guild_title";
	const string InviteBody = "invite_to_guild_description";

	protected override void PrepareBindings()
	{
		this.Bind(() => ImplementStandartAction, vm => vm.StandartActionRequired);
	}

	DropDownGuildScenarioViewModel.StandartButton ImplementStandartAction
	{
		get
		{
			// Always None; the property exists so the binding has a setter to call.
			return DropDownGuildScenarioViewModel.StandartButton.None;
		}

		set
		{
			switch (value)
			{
				case DropDownGuildScenarioViewModel.StandartButton.ShowGuildInfo:
					// An open guild dialog is reused if found, otherwise one is created; either
					// way it is filled from this view model and brought forward.
					DialogGuildsMediator dialogGuilds = (DialogGuildsMediator)( Use<IGuiManager>().Dialog.Find(typeof(DialogGuildsMediator)) ?? Use<IGuiManager>().CreateView<DialogGuildsMediator>() );
					ViewModel.InitDialogGuildsViewModel( dialogGuilds.ViewModel);
					Use<IGuiManager>().Dialog.BringForward(dialogGuilds.gameObject);
					break;
				case DropDownGuildScenarioViewModel.StandartButton.InviteInGuild:
					var yesNo = Use<IGuiManager>().CreateView<DialogYesNoMediator>();
					// The body string is formatted with the invitee's name; confirming calls
					// InviteInGuild.
					yesNo.InitYesNo(Use<ILocale>().GetString(InviteTitle), string.Format(Use<ILocale>().GetString(InviteBody), ViewModel.UserName), "yes", "no");
					yesNo.OnConfirm += ViewModel.InviteInGuild;
					break;
			}
		}
	}

	public override IEnumerable<IScenarioStep> Scenario()
	{
		if (!DropDown) yield break;
		DropDown.gameObject.SetActive(true);
		yield return new SimpleScenarioStep<DropDownButtonMediator>(StepCondition.ViewClosed);
		if (!DropDown) yield break;

		if(DropDown.SelectedValue != null)
			if(DropDown.SelectedValue.Type == typeof(DropDownGuildScenarioViewModel.StandartButton))
				ViewModel.UseStandartActions((DropDownGuildScenarioViewModel.StandartButton)DropDown.SelectedValue.Id);
		// Waits only when the current dialog's exact type is DialogYesNoMediator.
		if (Use<IGuiManager>().Dialog.Current != null && Use<IGuiManager>().Dialog.Current.GetType() == typeof(DialogYesNoMediator))
			yield return new SimpleScenarioStep<DialogYesNoMediator>(StepCondition.ViewClosed);

		if (BaseMediator != null)
		    BaseMediator.AcceptDropDownResult(DropDown.SelectedValue);
	}
}
