using Garsatia.Gui;

using Guilds.Models;

using JetBrains.Annotations;

/// <summary>
/// View-Model for Guild's Emblem edit parts (<see cref="Emblem"/> Symbol).
/// </summary>
public class GuildEmblemIconViewModel : ViewModelBase, IClearable
{
	private Emblem _emblem;

	public GuildEmblemIconViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
		Clear();
	}

	public void Clear()
	{
		// Edits start from a copy of the current guild's emblem, so changes stay off the guild
		// until saved; with no guild the configured default is used.
		Emblem = 
			Use<IDataCenter>().Guild.CurrentGuild != null ?
				Emblem.Copy(Use<IDataCenter>().Guild.CurrentGuild.Emblem) :
				Emblem.CreateDefaultEmblem(Use<IDataCenter>().Definitions.GuildOptions);
	}

	/// <summary>
	/// Emblem of guild belongs to edit control.
	/// </summary>
	public Emblem Emblem { 
		get
		{
			return _emblem;
		}
		set
		{
			_emblem = value;
			// Raised on every assignment, even when the same instance is set again, so views
			// re-read a mutated emblem.
			PropertyChanged(() => Emblem);
		}
	}
}
