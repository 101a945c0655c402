/*
 * Holds the emblem being edited in the guild dialog and passes it between the child icon
 * view-model and the guild edit screen. The constructor starts from Emblem.Copy of the current
 * guild's emblem, or from a default built from the guild options when there is no current guild.
 * The picker lists come from the emblem texture definitions. Each of the other methods finds its
 * targets by walking Children or Parents by type with First, so the expected view-models must
 * already be attached or First throws.
 */
using System.Linq;

using Garsatia.Gui;

using Guilds.Models;
using Guilds.SharedLogic;

using JetBrains.Annotations;

/// <summary>
/// A view-model for making a <see cref="Emblem"/> of a <see cref="Guilds.Models.Guild"/>.
/// </summary>
public class GuildEmblemViewModel : ViewModelBase
{
	#region Private fields

	private Emblem _emblem;

	#endregion

	public GuildEmblemViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
		Emblem =
			Use<IDataCenter>().Guild.CurrentGuild != null ?
				Emblem.Copy(Use<IDataCenter>().Guild.CurrentGuild.Emblem) :
				Emblem.CreateDefaultEmblem(Use<IDataCenter>().Definitions.GuildOptions);
	}

	public void PropertyChangeEmblem()
	{
		PropertyChanged(() => Emblem);

		// Notifies bound views, then hands this same emblem reference to the first icon child so
		// its display follows.
		Children.OfType<GuildEmblemIconViewModel>().First().Emblem = Emblem;
	}

	/// <summary>
	/// Sets the guild emblem with all parts.
	/// </summary>
	public Emblem Emblem
	{
		get
		{
			return _emblem;
		}
		set
		{
			_emblem = value;
			PropertyChanged(() => Emblem);
		}
	}

	public void SaveEmblem()
	{
		// Takes the icon child's emblem, then pushes it into the icon view-model under the guild
		// edit view-model. This needs the dialog parent and both children to be present.
		Emblem = Children.OfType<GuildEmblemIconViewModel>().First().Emblem;

		Parents.OfType<DialogGuildsViewModel>().First().Children.OfType<GuildEditViewModel>().First().Children.OfType<GuildEmblemIconViewModel>().First().Emblem = Emblem;
	}

	public void SetContentCaseCreate()
	{
		// Switches the dialog's content to the Edit case; the mediator calls this after both
		// confirm and cancel.
		Parents.OfType<DialogGuildsViewModel>().First().ContentCases = DialogGuildsViewModel.EContentCases.Edit;
	}

	[NotNull]
	public string[] GetBackgroundsByDef()
	{
		// ToArray gives the picker its own array, so changes to it don't reach the definitions.
		return Use<IDataCenter>().Definitions.GuildEmblemTextures.Backgrounds.ToArray();
	}

	[NotNull]
	public string[] GetShieldsByDef()
	{
		return Use<IDataCenter>().Definitions.GuildEmblemTextures.Shields.ToArray();
	}

	[NotNull]
	public string[] GetSymbolsByDef()
	{
		return Use<IDataCenter>().Definitions.GuildEmblemTextures.Symbols.ToArray();
	}

	public void UpdateDependentViewModel()
	{
		var emblemIconViewModel = Children.OfType<GuildEmblemIconViewModel>().First();
		emblemIconViewModel.Emblem = Emblem;
	}
}
