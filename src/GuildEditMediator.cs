/*
 * Edits a guild's description, type and minimum entry level, both for a new guild and for the
 * current one. The mediator binds its input widgets to the view model and sends typed description
 * and number-input changes back. For the guild type it opens a drop-down scenario and receives the
 * choice through AcceptDropDownResult. The view model fills its fields from the data center's
 * current guild and keeps them bound to that guild. It also switches between the Create and Change
 * panels by whether a guild exists, clamps the entry level to a range, and builds the create or
 * change arguments sent to the shared guild commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Guilds.SharedLogic;
using UnityEngine;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.Develop | Garsatia.Core.Config.RunPlatform.Android | Garsatia.Core.Config.RunPlatform.iOS | Garsatia.Core.Config.RunPlatform.Amazon | Garsatia.Core.Config.RunPlatform.Wp, typeof(GuildEditMediator), "DialogGuilds")]
public class GuildEditMediator : ViewBaseForViewModel<GuildEditViewModel>, IDropDownButtonScenarioAcceptor
{

	[SerializeField] private UIButton _changeGuildTypeButton;
	[SerializeField] private UIInput _descriptionLabelInput;
	[SerializeField] private UILabel _typeLabel;
	[SerializeField] private UILabel _descriptionLabel;
	[SerializeField] private GameObject _createPanel;
	[SerializeField] private GameObject _changePanel;
	[SerializeField] private UIButton _clearDescriptionButton;
	[SerializeField] private UINumberInput _minimumLevelInput;

	protected override void PrepareBindings() {
				this.Bind<String>(()=> Description , vm => vm.Description );
				this.Bind<Int32>(()=> MinimumEntryLevel , vm => vm.MinimumEntryLevel );
				this.Bind<Int32>(()=> MinimumEntryLevel_MaxValue , vm => vm.MinimumEntryLevel_MaxValue );
				this.Bind<Int32>(()=> MinimumEntryLevel_MinValue , vm => vm.MinimumEntryLevel_MinValue );
				this.Bind<GuildEditViewModel.EditMode>(()=> EditMode , vm => vm.CurrentEditMode );
				this.Bind<String>(()=> GuildTypeDisplayName , vm => vm.GuildTypeDisplayName );
	}

		public String Description
	{
		get { return _descriptionLabelInput.value; }
		set
		{
			_clearDescriptionButton.gameObject.SetActive(!String.IsNullOrEmpty(value));
			// A value equal to the input, ignoring case, skips Set, so an echo of the typed text
			// leaves the input untouched.
			if (_descriptionLabelInput.value.Equals(value, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			_descriptionLabelInput.Set(value);
		}
	}

	public String GuildTypeDisplayName
	{
		get { return _typeLabel.text; }
		set { _typeLabel.text = value; }
	}

	public Int32 MinimumEntryLevel
	{
		get { return _minimumLevelInput.Value; }
		set { _minimumLevelInput.Value = value; }
	}

	public Int32 MinimumEntryLevel_MaxValue
	{
		get { return _minimumLevelInput.MaxValue; }
		set { _minimumLevelInput.MaxValue = value; }
	}

	public Int32 MinimumEntryLevel_MinValue
	{
		get { return _minimumLevelInput.MinValue; }
		set { _minimumLevelInput.MinValue = value; }
	}

	public GuildEditViewModel.EditMode EditMode
	{
		// The mode is read back from the change panel's active state, so it reports Create
		// whenever that panel is inactive.
		get { return _changePanel.activeSelf ? GuildEditViewModel.EditMode.Change : GuildEditViewModel.EditMode.Create; }
		set
		{
			// Exactly one of the two panels is active for either mode value.
			_changePanel.SetActive(value == GuildEditViewModel.EditMode.Change);
			_createPanel.SetActive(value == GuildEditViewModel.EditMode.Create);
		}
	}

	public override ViewType ViewType {
		get {
			return	ViewType.ChildComponent;
		}
	}
	public void Awake() {
		// This placeholder text is shown while the description is empty.
		_descriptionLabelInput.defaultText = this.Use<ILocale>().GetString("type_guild_description_here");

		Events.Map (_changeGuildTypeButton.onClick, OnChangeGuildTypeButtonClick);
		Events.Map(_clearDescriptionButton.onClick, () =>
		{
			_descriptionLabelInput.Set(String.Empty);
		});

		// Number-input changes go to the view model, which clamps them. The clamped value comes
		// back to the widget through the MinimumEntryLevel binding.
		Events.Map(_minimumLevelInput.onValueChanged, () =>
		{
			ViewModel.MinimumEntryLevel = _minimumLevelInput.Value;
		});

		// Descriptions are capped at 70 characters.
		_descriptionLabelInput.characterLimit = 70;
		_descriptionLabelInput.onValidate += DescriptionValidate;
		Events.Map(_descriptionLabelInput.onChange, DescriptionChanged);
	}

	private void DescriptionChanged()
	{
		ViewModel.Description = _descriptionLabelInput.value;
	}

	private char DescriptionValidate(string text, int cursorPosition, char c)
	{
		// Returning char 0 rejects the character. A leading space is refused, and any other
		// character must be allowed by the current language.
		if (cursorPosition == 0 && c == ' ')
		{
			return (char)0;
		}

		return (!Locale.Instance.CurrentLanguage.IsCharInputAllowed(c)) ? (char)0 : c;
	}

	private void OnChangeGuildTypeButtonClick()
	{
		// Each click builds a fresh child view model with the three guild types. The scenario is
		// anchored to the button's widget and reports back to this mediator as an
		// IDropDownButtonScenarioAcceptor.
		DropDownButtonScenarioViewModel viewModel = ViewModel.CreateDropDownScenarioViewModel();
		SimpleDropDownScenario simpleDropDownScenario = this.Use<IGuiManager>().CreateView<SimpleDropDownScenario>(null, null, viewModel);
		simpleDropDownScenario.Initialize(_changeGuildTypeButton.GetComponentInChildren<UIWidget>(), this, _changeGuildTypeButton.GetInstanceID());
		this.Use<IScenarioService>().StartScenario(simpleDropDownScenario);
	}

	public void AcceptDropDownResult(DropDownValue result)
	{
		// A null result leaves the guild type unchanged.
		if (result == null)
		{
			return;
		}
		// The Id was built from the GuildType enum value, so the cast restores the chosen type.
		// Setting it also refreshes the localized display name.
		ViewModel.GuildType = (Guilds.Models.GuildType)result.Id;
	}
}

public class GuildEditViewModel : ViewModelBase, IClearable
{
	/// <summary>
	/// Create is used when there is no current guild, and Change when there is one.
	/// </summary>
	public enum EditMode
	{
		Create = 0,
		Change = 1
	}

    private string _description;
    private Guilds.Models.GuildType _guildType;
    private string _guildTypeDisplayName;
    private int _minimumEntryLevel;

    /// <summary>
    /// Locale keys per guild type, used both for the display name and as the drop-down option
    /// labels.
    /// </summary>
    private readonly Dictionary<Guilds.Models.GuildType, string> _localeMap = new Dictionary<Guilds.Models.GuildType, string>
    {
        { Guilds.Models.GuildType.Open, "guilds_type_open" },
        { Guilds.Models.GuildType.ByRequest, "guild_type_byrequest" },
        { Guilds.Models.GuildType.Closed, "guilds_type_closed" },
    };

    public GuildEditViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        // RefreshGuildInfo fills the fields first. GuildChanged is then called once by hand, so
        // bindings also exist for a guild already present at construction.
        RefreshGuildInfo();
        Binder.BindProperty<Guilds.Models.GuildModel, Guilds.Models.Guild>(this.Use<IDataCenter>().Guild,
            p => p.CurrentGuild, GuildChanged);
        GuildChanged(null, this.Use<IDataCenter>().Guild.CurrentGuild);
    }

    public EditMode CurrentEditMode
    {
        get { return this.Use<IDataCenter>().Guild.CurrentGuild != null ? EditMode.Change : EditMode.Create; }
    }

    public  string Description
    {
        get { return _description; }
        set { _description = value; PropertyChanged(()=>Description); }
    }

    public Guilds.Models.GuildType GuildType
    {
        get { return _guildType; }
        set
        {
            // Indexing the map throws KeyNotFoundException for any type not listed in _localeMap.
            _guildType = value; GuildTypeDisplayName = this.Use<ILocale>().GetString(_localeMap[value]);
        }
    }

    public string GuildTypeDisplayName
    {
        get { return _guildTypeDisplayName; }
        set { _guildTypeDisplayName = value; PropertyChanged(()=>GuildTypeDisplayName); }
    }

    public int MinimumEntryLevel_MaxValue
    {
        // The upper bound is the player's current level.
        get { return this.Use<IDataCenter>().PlayerModel.Level; }
    }

    public int MinimumEntryLevel_MinValue
    {
        // The lower bound is fixed at 7.
        get { return 7; }
    }

    public int MinimumEntryLevel
    {
        get { return _minimumEntryLevel; }
        set
        {
            // Clamps into the range from 7 to the player's level, checking the minimum first. With
            // a player level of 20, 3 becomes 7, 25 becomes 20 and 12 stays 12. With a level of 5,
            // values under 7 become 7 and all others become 5.
            if (value < MinimumEntryLevel_MinValue)
            {
                _minimumEntryLevel = MinimumEntryLevel_MinValue;
            }
            else if (value > MinimumEntryLevel_MaxValue)
            {
                _minimumEntryLevel = MinimumEntryLevel_MaxValue;
            }
            else
            {
                _minimumEntryLevel = value;
            }

            // The change is notified even when the stored value differs from the one passed in,
            // which pushes the clamped value back to the view.
            PropertyChanged(()=>MinimumEntryLevel);
        }
    }

    /// <summary>
    /// With a guild, the three fields follow that guild's own property changes. Without one,
    /// description and type return to their defaults and the old guild's bindings are released, but
    /// the level is not reset. CurrentEditMode is notified in both cases so the panels switch.
    /// </summary>
    private void GuildChanged(Guilds.Models.Guild oldGuild, Guilds.Models.Guild newGuild)
    {
        if (newGuild != null)
        {
            Binder.BindProperty(newGuild, p => p.Description, (o, newvalue) => Description = newvalue);
            Binder.BindProperty(newGuild, p => p.GuildType, (o, newvalue) => GuildType = newvalue);
            Binder.BindProperty(newGuild, p => p.MinimumEntryLevel, (o, newvalue) => MinimumEntryLevel = newvalue);
        }
        else
        {
            Description = string.Empty;
            GuildType = Guilds.Models.GuildType.Open;
            if (oldGuild != null)
            {
                Binder.Release(oldGuild);
            }
        }

        PropertyChanged(()=>CurrentEditMode);
    }

    public void Clear()
    {
        // Children are cleared first. The fields are then taken from the current guild or reset to
        // creation defaults, with the level at the minimum of 7.
        Children.OfType<IClearable>().ToList().ForEach(c => c.Clear());
        var cGuild = this.Use<IDataCenter>().Guild.CurrentGuild;
        if (cGuild == null)
        {
            Description = string.Empty;
            GuildType = Guilds.Models.GuildType.Open;
            MinimumEntryLevel = MinimumEntryLevel_MinValue;
        }
        else
        {
            Description = cGuild.Description;
            GuildType = cGuild.GuildType;
            MinimumEntryLevel = cGuild.MinimumEntryLevel;
        }
    }

    public void CreateGuild(string name)
    {
        // First throws if no emblem icon child exists. The icon's emblem is sent as it is.
        var iconVm = Children.OfType<GuildEmblemIconViewModel>().First();
        var emb = iconVm.Emblem;
        
        var guildArgs = new Guilds.Models.Services.GuildCreationArguments()
        {
            Name = name,
            Description = Description,
            Emblem = emb,
            GuildType = GuildType,
            MinimumEntryLevel = MinimumEntryLevel
        };

        this.Use<IGuildSharedLogicCommands>().CreateGuild(guildArgs);
    }

    public void RefreshGuildInfo()
    {
        var currentGuild = this.Use<IDataCenter>().Guild.CurrentGuild;
        // guildIsOk is true when there is no current guild, and in that case the defaults are
        // used.
        bool guildIsOk = currentGuild == null;
        Description = guildIsOk ? string.Empty : currentGuild.Description;
        GuildType = guildIsOk ? Guilds.Models.GuildType.Open : currentGuild.GuildType;
        // The default of 1 passes through the clamping setter, so it is stored as 7.
        MinimumEntryLevel = guildIsOk ? 1 : currentGuild.MinimumEntryLevel;
        // The bounds are computed on read, so they are notified here for the view to fetch the
        // current player level.
        PropertyChanged(()=>MinimumEntryLevel_MaxValue);
        PropertyChanged(()=>MinimumEntryLevel_MinValue);
    }

    public void ChangeGuild()
    {
        var args = new Guilds.Models.Services.GuildChangeArguments
        {
            Description = Description,
            GuildType = GuildType,
            MinimumEntryLevel = MinimumEntryLevel
        };
        // Only description, type and entry level are sent; name and emblem are not part of a
        // change.
        this.Use<IGuildSharedLogicCommands>().ChangeGuild(args);
    }

    public void SetContentCaseInfo()
    {
        Parents.OfType<DialogGuildsViewModel>().First().ContentCases = DialogGuildsViewModel.EContentCases.Info;
    }

    public void SetContentCaseJoin()
    {
        Parents.OfType<DialogGuildsViewModel>().First().ContentCases = DialogGuildsViewModel.EContentCases.Join;
    }

    internal DropDownButtonScenarioViewModel CreateDropDownScenarioViewModel()
    {
        var vm = this.CreateChildViewModel<DropDownButtonScenarioViewModel>();
        // Option ids are the enum values cast to int and the labels are the locale keys.
        // AcceptDropDownResult casts the id back to GuildType.
        var values = new List<DropDownValue>()
        {
            new DropDownValue((int)Guilds.Models.GuildType.Open, _localeMap[Guilds.Models.GuildType.Open], type: typeof(Guilds.Models.GuildType)),
            new DropDownValue((int)Guilds.Models.GuildType.ByRequest, _localeMap[Guilds.Models.GuildType.ByRequest], type: typeof(Guilds.Models.GuildType)),
            new DropDownValue((int)Guilds.Models.GuildType.Closed, _localeMap[Guilds.Models.GuildType.Closed], type: typeof(Guilds.Models.GuildType))
        };
        vm.Initialize(values, null, DropDownSide.Right, ArrowAlign.Middle);
        return vm;
    }
}
