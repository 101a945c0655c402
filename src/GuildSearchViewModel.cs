/*
 * Holds the state of the guild search form: the typed text, the guild type filter and the member
 * and level bounds. Initial values and slider borders come from the search option definitions in
 * IDataCenter. Setting InputLabel or FindType raises notices for the properties computed from
 * them, so the clear button, placeholder and type name update together. Search turns this state
 * into GuildSearchOptions, passes them to IGuildService, and then watches the search-finished flag
 * to refresh ShowEmptyResult. A child GuildsListViewModel is pointed at the same search results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;
using GuildSearchOptions = Guilds.Models.GuildHouse.GuildSearchOptions;

public class GuildSearchViewModel : ViewModelBase
{
    /// <summary>
    /// Initial filter values come from definitions, so IDataCenter must have them loaded when this
    /// view model is built.
    /// </summary>
    public GuildSearchViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        InputLabel = string.Empty;

        MinLevel = Defs.MinimumEntryLevelDefault;
        FindType = Defs.FindType;
        MinPlayers = Defs.MinimumMembersCountDefault;
        MaxPlayers = Defs.MaximumMembersCountDefault;
        OnlyAccesible = Defs.AvailableOnly;
    }

    public void SetInputLabel(string value)
    {
        InputLabel = value;
    }

    public string InputLabel
    {
        get { return _inputLabel; }
        set
        {
            _inputLabel = value;
            // ClearButtonVisibility, SubmitButtonEnable and PlaceholderVisibility are computed
            // from the text, so each change must notify them too.
            this.PropertyChanged(() => InputLabel);
            this.PropertyChanged(() => ClearButtonVisibility);
            this.PropertyChanged(() => SubmitButtonEnable);
            this.PropertyChanged(() => PlaceholderVisibility);
        }
    }
    
    /// <summary>
    /// Builds the three dropdown entries in the order Open, ByRequest, Any; each value is the
    /// FindGuildType cast to int and each label is a localization key.
    /// </summary>
    internal DropDownButtonScenarioViewModel CreateDropDownScenarioViewModel()
    {
        const string speedUp = GuildTypeOpenLocale;
        const string byResource = GuildTypeByRequestLocale;
        var counterViewModel = CreateChildViewModel<DropDownButtonScenarioViewModel>();
       
        List<DropDownValue> units = new List<DropDownValue>();
        units.Add(new DropDownValue((int)FindGuildType.Open, speedUp, ColoredButton.ButtonColors.GREEN, typeof (FindGuildType)));
        units.Add(new DropDownValue((int)FindGuildType.ByRequest, byResource, ColoredButton.ButtonColors.GREEN, typeof (FindGuildType)));
        units.Add(new DropDownValue((int)FindGuildType.Any, GuildTypeAnyLocale, ColoredButton.ButtonColors.GREEN, typeof(FindGuildType)));
        counterViewModel.Initialize(units, null, DropDownSide.Right, ArrowAlign.Top);

        return counterViewModel;
    }

    public bool ClearButtonVisibility
    {
        // Empty and null text both hide the clear button; PlaceholderVisibility is its inverse.
        get { return !string.IsNullOrEmpty(InputLabel);}
    }
    public bool SubmitButtonEnable
    {
        get { return InputLabel.Length >= 0; }
    }

    public FindGuildType FindType
    {
        get { return _findType; }
        set
        {
            _findType = value;
            this.PropertyChanged(() => FindType);
            // FindTypeName is derived from the type, so it is notified along with it.
            this.PropertyChanged(() => FindTypeName);
        }
    }

    internal const string GuildTypeOpenLocale = "guilds_type_open";
    internal const string GuildTypeAnyLocale = "guild_type_any";
    internal const string GuildTypeByRequestLocale = "guild_type_byrequest";

    public string FindTypeName
    {
        get
        {
            // None shows "-" without any lookup, and a value outside the four cases throws
            // ArgumentOutOfRangeException.
            switch (_findType)
            {
                case FindGuildType.Any:
                    return Use<ILocale>().GetString(GuildTypeAnyLocale);
                case FindGuildType.Open:
                    return Use<ILocale>().GetString(GuildTypeOpenLocale);
                case FindGuildType.ByRequest:
                    return Use<ILocale>().GetString(GuildTypeByRequestLocale);
                case FindGuildType.None:
                    return "-";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
    private GuildSearchOptionsDefinition Defs
    {
        // This is read from IDataCenter on every access and is not cached.
        get { return Use<IDataCenter>().Definitions.GuildSearchOptions; }
    }
    public int MinPlayersMinBorder { get { return Defs.MinimumMembersCountMin; }}
    public int MinPlayersMaxBorder { get { return Defs.MinimumMembersCountMax; } }

    public int MaxPlayersMinBorder { get { return Defs.MaximumMembersCountMin; } }
    public int MaxPlayersMaxBorder { get { return Defs.MaximumMembersCountMax; } }

    public int MinEntryLvlMinBorder { get { return Defs.MinimumEntryLevelMin; } }

    public bool PlaceholderVisibility { get { return !ClearButtonVisibility; } }
    /// <summary>
    /// These setters raise no change notice; this class reads their values when Search builds the
    /// options.
    /// </summary>
    public int MinPlayers
    {
        get { return _minPlayers; }
        set { _minPlayers = value; }
    }
    public int MaxPlayers
    {
        get { return _maxPlayers; }
        set { _maxPlayers = value; }
    }
    public int MinLevel
    {
        get { return _minLevel; }
        set { _minLevel = value; }
    }

    public bool ShowEmptyResult
    {
        get
        {
            // True only after a search has finished with no results; before the flag is set it
            // stays false, even when the list is empty.
            return Use<IDataCenter>().Guild.GuildHouse.GuildSearchFinished &&
                   !Use<IDataCenter>().Guild.GuildHouse.GuildSearchResults.Any();
        }
    }

    public int GuildLevelAvailable
    {
        get
        {
            // Takes the first GuildHouseDefinition, so First throws if none exists; a null
            // MinAvailableLevel gives 7.
            var limitForLevel = Use<IDataCenter>().Definitions.Defs.OfType<GuildHouseDefinition>().First().Restrictions.MinAvailableLevel;
            return limitForLevel ?? 7;
        }
    }

    public int MaxMembersInGuild
    {
        get { return Use<IDataCenter>().Definitions.GuildOptions.MaxMembers; }
    }

    public bool OnlyAccesible { get; set; }

    public int PlayerLevel
    {
        get { return Use<IDataCenter>().PlayerModel.Level; }
    }

    public void Search(string input, GuildSearchOptions options)
    {
        Use<IGuildService>().SearchGuild(input, options);
        // After the service starts the search, this binding raises ShowEmptyResult whenever
        // GuildSearchFinished changes.
        Binder.BindProperty(Use<IDataCenter>().Guild.GuildHouse, gh => gh.GuildSearchFinished, (o, n) => this.PropertyChanged(() => ShowEmptyResult));
    }

    public void Search(string input)
    {
        var options = new GuildSearchOptions();
        options.MaxMembersCount = MaxPlayers;
        options.MinMembersCount = MinPlayers;
        options.MinLevelToJoin = MinLevel;
        options.OnlyAccessible = OnlyAccesible;
        options.GuildTypes = new List<GuildType>();

        // Maps the dropdown choice to guild types: Any sends both ByRequest and Open, None is
        // treated as Open, and an unknown value throws before any search starts.
        switch (FindType)
        {
                case FindGuildType.Any:
                    options.GuildTypes.Add(GuildType.ByRequest);
                    options.GuildTypes.Add(GuildType.Open);
                    break;
                case FindGuildType.Open:
                    options.GuildTypes.Add(GuildType.Open);
                    break;
                case FindGuildType.ByRequest:
                    options.GuildTypes.Add(GuildType.ByRequest);
                    break;
                case FindGuildType.None:
                    options.GuildTypes.Add(GuildType.Open);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
        }
        
        Search(input, options);
    }

    public void Search()
    {
        // Searches with empty text and the default options, leaving out the form's filters.
        Search(string.Empty, GuildSearchOptions.Default);
    }

    /// <summary>
    /// Makes this view model the list's parent and points the list at the guild house search
    /// results, keeping a reference in _guildListViewModel.
    /// </summary>
    internal GuildsListViewModel CreateGuildsListViewmodel()
    {
        _guildListViewModel = CreateChildViewModel<GuildsListViewModel>();
        _guildListViewModel.Parents.Add(this);
        _guildListViewModel.SetGuildsSource();
        return _guildListViewModel;
    }

    private FindGuildType _findType;
    private int _minPlayers;
    private int _maxPlayers;
    private int _minLevel;
    private string _inputLabel;
    private GuildsListViewModel _guildListViewModel;
}
