/*
 * Drives the guild search panel: a name input, a guild-type dropdown and an options panel with
 * member-count, entry-level and availability filters. Awake wires the UI events, creates the
 * results list once and runs an initial search. OnCreate applies the filter ranges from the view
 * model, and the minimum and maximum players inputs then narrow each other's range as they change.
 * OnSearch copies the inputs into the view model, searches, hides the options and disables the
 * search button until a timer re-enables it. The chosen guild type comes back from the dropdown
 * through AcceptDropDownResult.
 */
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using UnityEngine;

using Assets.Scripts.Gui.CrossPromo;

[PlatformSpecificView(RunPlatform.All, typeof (GuildSearchMediator), "GuildSearch")]
public class GuildSearchMediator : ViewBaseForViewModel<GuildSearchViewModel>, IDropDownButtonScenarioAcceptor
{
    [SerializeField] private UILabel _placeholderLabel;
    [SerializeField] private UIInput _inputLabel;
    [SerializeField] private UIButton _clearSearchLabelButton;
    [SerializeField] private UIButton _guildTypeButton;
    [SerializeField] private UILabel _guildTypeLabel;
    [SerializeField] private UIButton _searchButton;

    [SerializeField] private UIButton _optionsButton;
    [SerializeField] private GameObject _optionsPanel;
    [SerializeField] private UINumberInput _minPlayers;
    [SerializeField] private UINumberInput _maxPlayers;
    [SerializeField] private UINumberInput _minLevelToJoin;
    [SerializeField] private UIToggle _onlyAvailable;

    [SerializeField] private UILabel _emptyResultsLabel;

    [SerializeField] private DialogGuildsMediator _parent;

    private GuildsListMediator _guildsListView;
    /// <summary>
    /// Passed to the results list as the clip region of its scroll panel.
    /// </summary>
    private readonly Vector4 _scrollRectDimentions = new Vector4(0, -259f, 600, 370);

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    public void Awake()
    {
        // Submitting the input runs the same search as the search button.
        Events.Map(_inputLabel.onChange, OnChange);
        Events.Map(_searchButton.onClick, OnSearch);
        Events.Map(_optionsButton.onClick, OnOptionsClick);
        Events.Map(_clearSearchLabelButton.onClick, OnClearSearchLabel);
        
        Events.Map(_inputLabel.onSubmit, OnSearch);        
        Events.Map(_guildTypeButton.GetComponentInChildren<UIButton>().onClick, OnPrivateButtonClick);

        Events.Map(_minPlayers.onValueChanged, MinPlayersChanged);
        Events.Map(_maxPlayers.onValueChanged, MaxPlayersChanged);

        // Filters each typed character through OnNameValidate.
        _inputLabel.onValidate += OnNameValidate;
        _inputLabel.isSelected = false;
        
        // The options panel starts hidden and opens with the options button.
        _optionsPanel.SetActive(false);

        // The results list is created before the initial search and before the options panel is
        // brought forward.
        CreateListMediator();
        ViewModel.Search();

        Use<IGuiManager>().Dialog.BringForward(_optionsPanel);
    }

    /// <summary>
    /// Returning '\0' rejects the character. A space at cursor 0 is always dropped, so names cannot
    /// start with one. Other characters pass only when the current language allows them.
    /// </summary>
    private char OnNameValidate(string text, int cursorPosition, char c)
    {
        if (cursorPosition == 0 && c == ' ')
        {
            return '\0';
        }

        return Locale.Instance.CurrentLanguage.IsCharInputAllowed(c) ? c : '\0';
    }

    private void MaxPlayersChanged()
    {
        // The maximum caps the minimum, e.g. setting the maximum to 20 keeps the minimum at 20 or
        // below. MinPlayersChanged does the reverse.
        _minPlayers.MaxValue = _maxPlayers.Value;
    }

    private void MinPlayersChanged()
    {
        _maxPlayers.MinValue = _minPlayers.Value;
    }

    public override void OnCreate()
    {
        base.OnCreate();
        _minLevelToJoin.MinValue = ViewModel.MinEntryLvlMinBorder;
        // The minimum entry level filter cannot go above the player's own level.
        _minLevelToJoin.MaxValue = ViewModel.PlayerLevel;

        _minPlayers.MinValue = ViewModel.MinPlayersMinBorder;
        _minPlayers.MaxValue = ViewModel.MinPlayersMaxBorder;

        _maxPlayers.MinValue = ViewModel.MaxPlayersMinBorder;
        _maxPlayers.MaxValue = ViewModel.MaxPlayersMaxBorder;
    }

    public void OnClearSearchLabel()
    {
        ViewModel.SetInputLabel(string.Empty);
    }

    public void OnPrivateButtonClick()
    {
        var dropDownButtonScenarioVM = ViewModel.CreateDropDownScenarioViewModel();
        var dropDownMediator = Use<IGuiManager>().CreateView<SimpleDropDownScenario>(viewModel: dropDownButtonScenarioVM);
        dropDownMediator.Initialize(_guildTypeButton.GetComponentInChildren<UIWidget>(), this,
            _guildTypeButton.GetInstanceID());

        Use<IScenarioService>().StartScenario(dropDownMediator);
    }

    public void OnSearch()
    {
        // The inputs are pushed into the view model before Search, so the search uses the values
        // now on screen.
        _inputLabel.isSelected = false;
        ViewModel.InputLabel = _inputLabel.value;
        ViewModel.MaxPlayers = _maxPlayers.Value;
        ViewModel.MinPlayers = _minPlayers.Value;
        ViewModel.MinLevel = _minLevelToJoin.Value;
        ViewModel.OnlyAccesible = _onlyAvailable.value;
        ViewModel.Search(_inputLabel.value);
        _optionsPanel.SetActive(false);
        NGUIHelper.ButtonEnable(_searchButton, false);

        // The search button is re-enabled by OnEndSearchButtonDisable when the timer subscribed
        // with 1000 fires. Any earlier timer registration for this mediator is released first.
        Use<ITimersService>().TryRelease(this);
        Use<ITimersService>().Subscribe(1000, OnEndSearchButtonDisable, true);
    }

    private void OnEndSearchButtonDisable()
    {
        NGUIHelper.ButtonEnable(_searchButton, true);
    }

    public void OnOptionsClick()
    {
        _optionsPanel.SetActive(!_optionsPanel.activeSelf);
    }

    public void OnChange()
    {
        ViewModel.SetInputLabel(_inputLabel.value);
    }

    #region Bindings

    /// <summary>
    /// The bindings mirror the view model's filter values into the inputs, and its state into the
    /// clear button, the placeholder, the search button and the empty-results label.
    /// </summary>
    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        Bind(() => InputLabel, vm => vm.InputLabel);
        Bind(() => ClearButtonVisibility, vm => vm.ClearButtonVisibility);
        Bind(() => PlaceholderVisibility, vm => vm.PlaceholderVisibility);
        Bind(() => SubmitButtonEnable, vm => vm.SubmitButtonEnable);
        Bind(() => FindTypeName, vm => vm.FindTypeName);
        Bind(() => MinPlayers, vm => vm.MinPlayers);
        Bind(() => MaxPlayers, vm => vm.MaxPlayers);
        Bind(() => MinLevel, vm => vm.MinLevel);
        Bind(() => Available, vm => vm.OnlyAccesible);
        Bind(() => ShowEmptyResult, vm => vm.ShowEmptyResult);
    }

    #endregion

    private void CreateListMediator()
    {
        // The list is created only once per mediator, even if this is called again.
        if (_guildsListView != null)
        {
            return;
        }

        var guildsListViewModel = ViewModel.CreateGuildsListViewmodel();
        // The list view is created under this panel's gameObject, with the view model's list view
        // model.
        _guildsListView = Use<IGuiManager>().CreateView<GuildsListMediator>(gameObject, viewModel: guildsListViewModel);
        _guildsListView.SetScrollViewPanelClipRegion(_scrollRectDimentions);
    }
    #region Get/Set

    public bool ShowEmptyResult
    {
        get { return _emptyResultsLabel.gameObject.activeSelf; }
        set { NGUITools.SetActive(_emptyResultsLabel.gameObject, value); }
    }

    public int MinPlayers
    {
        get { return _minPlayers.Value; }
        set { _minPlayers.Value = value; }
    }

    public int MaxPlayers
    {
        get { return _maxPlayers.Value; }
        set { _maxPlayers.Value = value; }
    }

    public int MinLevel
    {
        get { return _minLevelToJoin.Value; }
        set { _minLevelToJoin.Value = value; }
    }

    public bool Available
    {
        get { return _onlyAvailable.value; }
        set { _onlyAvailable.value = value; }
    }

    private string FindTypeName
    {
        get { return _guildTypeLabel.text; }
        set { _guildTypeLabel.text = value; }
    }

    private bool SubmitButtonEnable
    {
        get { return _searchButton.isEnabled; }
        set { NGUIHelper.ButtonEnable(_searchButton, value); }
    }

    private bool ClearButtonVisibility
    {
        get { return _clearSearchLabelButton.gameObject.activeSelf; }
        set { _clearSearchLabelButton.gameObject.SetActive(value); }
    }

    private bool PlaceholderVisibility
    {
        get { return _placeholderLabel.gameObject.activeSelf; }
        set { _placeholderLabel.gameObject.SetActive(value); }
    }

    private string InputLabel
    {
        get { return _inputLabel.value; }
        set
        {
            // The write is skipped when the text is unchanged, so a binding update that echoes the
            // user's typing does not reassign the input.
            if (_inputLabel.value != value)
            {
                _inputLabel.value = value;
            }
        }
    }

    #endregion

    public void AcceptDropDownResult(DropDownValue result)
    {
        // A null result leaves the filter unchanged. Otherwise the dropdown value's Id is cast to
        // FindGuildType.
        if (result == null) return;

        ViewModel.FindType = (FindGuildType) result.Id;
    }
}
