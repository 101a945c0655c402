/*
 * Adds guild-related standard buttons to a drop-down and carries out the one the user picks. Each
 * button's DropDownValue id equals its StandartButton flag and its Type is typeof(StandartButton),
 * so the scenario can cast a selected value back to the enum. Visit switches the game scene
 * directly. Invite and guild info only set StandartActionRequired and notify, so a bound scenario
 * opens the matching dialog.
 */
using System;
using System.Linq;

using Guilds.Models;
using Guilds.Models.Services;
using Guilds.SharedLogic;

public class DropDownGuildScenarioViewModel : DropDownButtonScenarioViewModel
{
	const string VisitButtonLocale = "goto_friend";
	const string GuildInviteLocale = "invite_to_guild";
	const string ShowGuildInfoButtonLocale = "show_guild";

	[Flags]
	internal enum StandartButton
	{
		None = 0,
		Visit = 0x0040,
		InviteInGuild = 0x0080,
		ShowGuildInfo = 0x0100,
	}

	public DropDownGuildScenarioViewModel(ScreenName name, IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
		ScreenName = name;
	}

	public UserId HybridId { get; set; }
	public string UserName { get; set; }
	public IGuildInfo GuildInfo { get; set; }

	public ScreenName ScreenName { get; private set; }

	internal StandartButton StandartActionRequired { get; private set; }

	/// <summary>
	/// Initialize must run first, since buttons are appended to ButtonValues. Example: Visit |
	/// ShowGuildInfo (0x0140) adds up to two buttons, each only if its check passes. Invite is also
	/// skipped when HybridId is the current user.
	/// </summary>
	internal void AddStandartButtons(StandartButton buttons)
	{
		if (buttons.HasFlag(StandartButton.Visit) && CanVisit())
			ButtonValues.Add(new DropDownValue(0x0040, VisitButtonLocale, ColoredButton.ButtonColors.GREEN, typeof(StandartButton)));
		if (buttons.HasFlag(StandartButton.InviteInGuild) && CanGuildInvite() && !IsSelf())
			ButtonValues.Add(new DropDownValue(0x0080, GuildInviteLocale, ColoredButton.ButtonColors.GREEN, typeof(StandartButton)));
		if (buttons.HasFlag(StandartButton.ShowGuildInfo) && CanShowGuildInfo())
			ButtonValues.Add(new DropDownValue(0x0100, ShowGuildInfoButtonLocale, ColoredButton.ButtonColors.GREEN, typeof(StandartButton)));
	}

	internal void UseStandartActions(StandartButton result)
	{
		// Matches exact values, so a combined flag value hits no case. Each case re-checks its
		// permission at click time.
		switch (result)
		{
			case StandartButton.Visit:
				if (!CanVisit()) break;
				// The visit target is stored on Locator, then the main scene loads with
				// authentication skipped.
				Locator.VisitUserHybridId = HybridId;
				Use<ISceneUpdater>().SkipAuthentication = true;
				Use<ISceneUpdater>().SwitchGameMode(GameScene.Main);
				break;

			case StandartButton.InviteInGuild:
				if (!CanGuildInvite()) break;
				StandartActionRequired = StandartButton.InviteInGuild;
				PropertyChanged(() => StandartActionRequired);
				break;

			case StandartButton.ShowGuildInfo:
				if (!CanShowGuildInfo()) break;
				StandartActionRequired = StandartButton.ShowGuildInfo;
				PropertyChanged(() => StandartActionRequired);
				break;
		}
	}

	/// <summary>
	/// toggle is not read; the invitation always goes to HybridId from ScreenName.
	/// </summary>
	internal void InviteInGuild(bool toggle)
	{
		var arguments = CreateInvitationArguments();
		Use <IGuildSharedLogicCommands>().Invite(arguments);
	}

	private InvitationRequestArguments CreateInvitationArguments()
	{
		var arguments = new InvitationRequestArguments() { InviteeId = HybridId, ScreenName = ScreenName };
		return arguments;
	}

	internal void InitDialogGuildsViewModel(DialogGuildsViewModel vm)
	{
		vm.GuildInfo = GuildInfo;
		// Example: opened from Top or Friends for a guild other than the user's own gives
		// GuildInfoWithInformation; the user's own guild, or any other screen, gives
		// GuildInfoProfileOnly.
		vm.ContentCases = (ScreenName == ScreenName.Top || ScreenName == ScreenName.Friends) && !IsMine ? DialogGuildsViewModel.EContentCases.GuildInfoWithInformation : DialogGuildsViewModel.EContentCases.GuildInfoProfileOnly;
	}

	public bool IsMine
	{
		get
		{
			var guildData = Use<IDataCenter>().Guild;
			// Reads GuildInfo.GuildId, so GuildInfo must be set.
			return guildData.CurrentGuild != null && guildData.CurrentGuild.GuildId.Value == GuildInfo.GuildId.Value;
		}
	}

	bool IsSelf()
	{
		return HybridId == Use<IConfig>().UserId;
	}

	private bool CanGuildInvite()
	{
		// An empty id is refused before the shared-logic query runs.
		if (HybridId.IsEmpty) return false;

		return Use<IGuildSharedLogicQueries>().CanInvite(CreateInvitationArguments()).IsOk();
	}

	private bool CanShowGuildInfo()
	{
		// Also requires at least one guild-house map object in the models pool.
		return GuildInfo != null &&
			   Use<IDataCenter>().ModelsPool.GetObjects<GuildHouseMapObjectModel>().Any();
	}

	private bool CanVisit()
	{
		// The current user and the owner of the map being viewed cannot be visited.
		return !IsSelf() && HybridId != Use<ISocialManager>().MapOwnerId;
	}
}
