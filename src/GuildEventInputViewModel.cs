using System.Linq.Expressions;

using Garsatia.Gui;

using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;
using Guilds.SharedLogic;

using JetBrains.Annotations;

/// <summary>
/// A view-model which drives the logic for the GUI Event input in Guild <see cref="DialogGuilds"/> via <see cref="GuildEventInputMediator"/>.
/// </summary>
public class GuildEventInputViewModel : ViewModelBase
{
	#region Private fields

	private string _inputLabel;

	#endregion

	public GuildEventInputViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
		// so we know when a guild member changes, we need to bind on Garsatia().Guild.CurrentGuild.GuildMembers
		// we bind on GuildModel, so we know when it changes
		var member = Expression.Parameter(typeof(GuildModel), "member");

		// Binds to the guild present now; the property binding below rebinds when the current
		// guild changes.
		BindMembers(Use<IDataCenter>().Guild.CurrentGuild);

		Binder.BindProperty(
			Use<IDataCenter>().Guild,
			Expression.Lambda<System.Func<GuildModel, Guild>>(Expression.Property(member, typeof(GuildModel).GetProperty(nameof(GuildModel.CurrentGuild))), member),
			(Guild value, Guild newValue) =>
				{
					BindMembers(newValue);
				}
		);
	}

	private void BindMembers(Guild newValue)
	{
		// events can happen while not in a guild -> currentGuild may be empty
		if (newValue != null)
		{
			// so we know when our player is allowed to write announcements. He will be in the Guilds GuildMembers dictionary, therefore, we have to bind on UpdateMe
			Binder.BindDictionary(
				Use<IDataCenter>().Guild.CurrentGuild,
				member => member.GuildMembers,
				UpdateMe
			);
		}
	}

	private void UpdateMe(DictionaryEvent @event, UserId key, GuildMember item)
	{
		// we are only interested in updates for our own Guild member
		if (@event != DictionaryEvent.ItemAdded && @event != DictionaryEvent.ItemUpdated)
		{
			return;
		}
		// Only the local player's entry affects IsEnabled.
		if (item.UserId != Use<IConfig>().UserId)
		{
			return;
		}
		PropertyChanged(() => IsEnabled);
	}

	public bool PlaceholderVisibility
	{
		get
		{
			return string.IsNullOrEmpty(InputLabel);
		}
	}

	public bool ClearButtonVisibility
	{
		get
		{
			return !string.IsNullOrEmpty(InputLabel);
		}
	}

	public string InputLabel
	{
		get
		{
			return _inputLabel;
		}
		set
		{
			_inputLabel = value;
			PropertyChanged(() => PlaceholderVisibility);
			PropertyChanged(() => ClearButtonVisibility);
		}
	}

	public void SetInputLabel(string value)
	{
		InputLabel = value;
	}

	public bool IsEnabled
	{
		get
		{
			GuildMember m = Use<IDataCenter>().Guild.PlayerGuildMember;
			// No guild member, for one out of a guild, means no writing.
			return m != null && m.AllowWriteEvents;
		}
	}

    public void AnnouncementAddCommand([NotNull] string eventText)
    {
        Use<IGuildSharedLogicCommands>().AnnouncementAddCommand(new AnnouncementAddArguments {Text = eventText});
    }
}
