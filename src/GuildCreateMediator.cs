/*
 * Lets the player enter a name for a new guild, open the emblem editor and submit creation. The
 * mediator pushes typed text into the view model's Name, filters each typed character, and enables
 * the create button only for names longer than two characters. On submit, the view model asks the
 * shared guild logic whether creation is allowed. If it is, the parent edit view model builds and
 * sends the request and the dialog switches to Info; otherwise an OK dialog explains the refusal.
 * While a guild exists, the view model mirrors that guild's name into Name.
 */
using System;
using System.Linq;
using Guilds.Models.Services;
using Guilds.SharedLogic;
using UnityEngine;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.Develop | Garsatia.Core.Config.RunPlatform.Android | Garsatia.Core.Config.RunPlatform.iOS | Garsatia.Core.Config.RunPlatform.Amazon | Garsatia.Core.Config.RunPlatform.Wp, typeof(GuildCreateMediator), "DialogGuilds")]
public class GuildCreateMediator : ViewBaseForViewModel<GuildCreateViewModel> {

	[SerializeField] private UIButton _createButton;
	[SerializeField] private UIButton _emblemEditButton;
	[SerializeField] private UIInput _nameInput;
	[SerializeField] private UIButton _clearNameButton;
	[SerializeField] private UILabel _creationPriceLabel;

	protected override void PrepareBindings() {
				this.Bind<String>(()=> Name , vm => vm.Name );
	}

		public String Name
	{
		get { return _nameInput.value; }
		set
		{
			// The clear button is shown only when there is text. A value equal to the input,
			// ignoring case, skips Set, so an update that only echoes the typed text leaves the
			// input untouched.
			_clearNameButton.gameObject.SetActive(!String.IsNullOrEmpty(value));
			if (_nameInput.value.Equals(value, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			_nameInput.Set(value);
		}
	}

	public override ViewType ViewType {
		get {
			return	ViewType.ChildComponent;
		}
	}
	/// <summary>
	/// Awake calls OnCreate itself. The create button starts disabled until NameChanged sees a long
	/// enough name.
	/// </summary>
	public void Awake() {
		OnCreate ();

		NGUIHelper.ButtonEnable(_createButton, false);
		Events.Map (_createButton.onClick, OnCreateButtonClick);
		Events.Map(_emblemEditButton.onClick, OnEmblemEditButtonClick);
		Events.Map(_clearNameButton.onClick, () =>
		{
			_nameInput.Set(string.Empty);
		});

		Events.Map(_nameInput.onChange, NameChanged);

		// The cost is read once here, so later definition changes do not update the label.
		_creationPriceLabel.text = ViewModel.CreationCost.ToString("D");

		_nameInput.onValidate += NameValidate;
		// Names are capped at 30 characters.
		_nameInput.characterLimit = 30;
	}

	private void OnEmblemEditButtonClick()
	{
		ViewModel.SetContentCaseEmblem();
	}

	private void NameChanged()
	{
		ViewModel.Name = _nameInput.value;
		// The button is enabled at three or more characters: "Ab" keeps it disabled, while "Abc"
		// enables it.
		NGUIHelper.ButtonEnable(_createButton, _nameInput.value.Length > 2);
	}

	private char NameValidate(string text, int cursorPosition, char c)
	{
		// Returning char 0 rejects the character. A leading space is refused, and any other
		// character must be allowed by the current language.
		if (cursorPosition == 0 && c == ' ')
		{
			return (char)0;
		}

		return (!Locale.Instance.CurrentLanguage.IsCharInputAllowed(c)) ? (char)0 : c;
	}

	private void OnCreateButtonClick()
	{
		// This check is repeated here so the player sees a message instead of CreateGuild
		// returning silently on its own check.
		if (ViewModel.CanCreateGuild)
		{
			ViewModel.CreateGuild();
		}
		else
		{
			var dialogYesNoMediator = this.Use<IGuiManager>().CreateView<DialogYesNoMediator>(null, null, null);
			dialogYesNoMediator.InitOK(Locale.Get("cant_create_guild_title"), Locale.Get("cant_create_guild_text"),
				"close", false);
		}
	}
}

public class GuildCreateViewModel : ViewModelBase, IClearable
{
    private string _name = string.Empty;

    public GuildCreateViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        // When the current guild changes, Name follows that guild's name or is reset to empty.
        Binder.BindProperty<Guilds.Models.GuildModel, Guilds.Models.Guild>(this.Use<IDataCenter>().Guild,
            guild => guild.CurrentGuild, PropertyChanged);
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; PropertyChanged(()=>Name); }
    }

    internal int CreationCost
    {
        get { return this.Use<IDataCenter>().Definitions.GuildOptions.GuildCreationCost; }
    }

    private void PropertyChanged(Guilds.Models.Guild oldValue, Guilds.Models.Guild newValue)
    {
        if (oldValue != null)
        {
            // The previous guild's bindings are released before binding to the new guild's Name.
            Binder.Release();
        }

        if (newValue != null)
            Binder.BindProperty(this.Use<IDataCenter>().Guild.CurrentGuild, guild => guild.Name, (o,n) => Name = n);
				else
		{
			Name = string.Empty;
		}
    }

	public bool CanCreateGuild
	{
		// Uses default creation arguments rather than the entered name, so the answer does not
		// depend on what was typed.
		get { return this.Use<IGuildSharedLogicQueries>().CanCreateGuild(new GuildCreationArguments()).IsOk(); }
	}

	public void SetContentCaseEmblem()
	{
		DialogGuildsViewModel dialogGuildsViewModel = this.FindParent<DialogGuildsViewModel>();
		GuildEditViewModel guildEditViewModel = this.FindParent<GuildEditViewModel>();
		// First throws if the edit view model has no emblem icon child. The emblem editor receives
		// Emblem.Copy of the icon's emblem rather than the same reference.
		GuildEmblemIconViewModel guildEmblemIconViewModel =
			guildEditViewModel.Children.OfType<GuildEmblemIconViewModel>().First();
		Guilds.Models.Emblem emblem = guildEmblemIconViewModel.Emblem;

		GuildEmblemViewModel guildEmblemViewModel =
			dialogGuildsViewModel.Children.OfType<GuildEmblemViewModel>().First();
		guildEmblemViewModel.Emblem = Guilds.Models.Emblem.Copy(emblem);
		guildEmblemViewModel.PropertyChangeEmblem();
		this.FindParent<DialogGuildsViewModel>().ContentCases = DialogGuildsViewModel.EContentCases.Emblem;
	}

	public void CreateGuild()
	{
		if (!CanCreateGuild)
		{
			return;
		}

		// The request goes through the parent edit view model, which adds the description, type,
		// level and emblem. The dialog then shows Info.
		Parents.OfType<GuildEditViewModel>().First().CreateGuild(Name);
		Parents.OfType<DialogGuildsViewModel>().First().ContentCases = DialogGuildsViewModel.EContentCases.Info;
	}

	public void CancelCreation()
	{
		Parents.OfType<DialogGuildsViewModel>().First().ContentCases = DialogGuildsViewModel.EContentCases.Join;
	}

	public void Clear()
	{
		// Reached through IClearable when the parent edit view model clears its children.
		Name = string.Empty;
	}
}
