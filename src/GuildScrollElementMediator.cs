/*
 * Renders one guild row of a carousel list through GuildInfoVM. SetItem hands a guild to the view
 * model, and its notifications flow through the bindings in PrepareBindings into the setters
 * below, which write labels, toggle objects and tint a sprite. Clicking the row builds a dropdown
 * from the view model and starts it as a scenario. OnDropDownClick opens the guilds dialog on its
 * info content, reusing an enclosing guilds dialog or creating a new one. Awake records where the
 * info block sits, so it can be moved back when the top-position block reappears.
 */
#region using

using System.Linq;
using Assets.Scripts.Gui.CrossPromo;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using Guilds.Parsing.Converters;
using UnityEngine;

#endregion

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof (GuildScrollElementMediator), "GuildScrollElementPrefab")]
public class GuildScrollElementMediator : ViewBaseForViewModel<GuildInfoVM>, ICarouselItem<IGuildInfo>
{
    #region Fields & Properties

    [SerializeField] private UILabel _nameLabel;
    [SerializeField] private UILabel _leveLabel;
    [SerializeField] private UISprite _scrollBg;
    [SerializeField] private UIEventListener _eventListener;
    [SerializeField] private UILabel _membersLabel;
    [SerializeField] private GameObject _friendsPanel;
    [SerializeField] private UILabel _friendsLabel;
    [SerializeField] private UILabel _tokenLabel;
    [SerializeField] private GameObject _topPositionObject;
    [SerializeField] private GameObject _guildInfoObjects;
    [SerializeField] private UISprite _iconCup;
    [SerializeField] private UISprite _placeInTopBackgeound;
    [SerializeField] private UILabel _placeInTopLabel;
    [SerializeField] private GameObject _levelStar;
    [SerializeField] private UISprite _typeBackGroind;
    [SerializeField] private UILabel _typeLabel;
    [SerializeField] private GameObject _levelNotEnough;
    [SerializeField] private UILabel _levelNotEnoughLabel;
    [SerializeField] private UIWidget _dropDownAnchorElement;
    [SerializeField] private GuildEmblemSpriteMediator _guildEmblem;

    /// <summary>
    /// Captured in Awake and restored by RepositionObjectsOnPlane when the top-position block is
    /// shown.
    /// </summary>
    private Vector3 _guildInfoObjectsStartPosition;
    private int _placeInTop;
    /// <summary>
    /// Last hex string applied to the type background, kept so the getter can return it.
    /// </summary>
    private string _typeColor;

    #endregion

    #region Unity Callbacks

    private void Awake()
    {
        // Subscribes the row's own root object to clicks. OnDispose removes this handler.
        UIEventListener.Get(gameObject).onClick += CreateDropDownMenu;
        _guildInfoObjectsStartPosition = _guildInfoObjects.transform.localPosition;
    }

    #endregion

    public void Clear()
    {
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    #region Properties

    private int PlaceInTop
    {
        get { return _placeInTop; }
        set
        {
            _placeInTop = value;
            // The "D" format writes plain digits, e.g. 7 becomes "7".
            _placeInTopLabel.text = value.ToString("D");
        }
    }

    private bool TopCupAvailable
    {
        get { return _iconCup.gameObject.activeSelf; }
        set
        {
            // The cup and the numbered place are shown one at a time: with the cup active, the
            // number and its background are hidden, and the reverse.
            _iconCup.gameObject.SetActive(value);
            _placeInTopBackgeound.gameObject.SetActive(!value);
            _placeInTopLabel.gameObject.SetActive(!value);
        }
    }

    private bool TopPositionAvailable
    {
        get { return _topPositionObject.activeSelf; }
        set
        {
            _topPositionObject.SetActive(value);
            // Showing or hiding the top block also moves the info block, so the row has no empty
            // gap.
            RepositionObjectsOnPlane(value);
        }
    }

    private string CupSpriteName
    {
        get { return _iconCup.spriteName; }
        set { _iconCup.spriteName = value; }
    }

    #endregion

    /// <summary>
    /// Each binding pairs a view property with a view model property. Some names differ:
    /// ShowLevelLow is fed from IsLevelLow, and GuildTypeLabel from GuildType.
    /// </summary>
    protected override void PrepareBindings()
    {
        base.PrepareBindings();

        Bind(() => Name, vm => vm.Name);
        Bind(() => Level, vm => vm.Level);
        Bind(() => GuildTypeLabel, vm => vm.GuildType);
        Bind(() => Members, vm => vm.Members);
        Bind(() => Friends, vm => vm.Friends);
        Bind(() => FriendsEnabled, vm => vm.FriendsEnabled);
        Bind(() => Tokens, vm => vm.Tokens);
        Bind(() => PlaceInTop, vm => vm.PlaceInTop);
        Bind(() => TopCupAvailable, vm => vm.TopCupAvailable);
        Bind(() => TopPositionAvailable, vm => vm.TopPositionAvailable);
        Bind(() => CupSpriteName, vm => vm.CupSpriteName);
        Bind(() => ShowLevelLow, vm => vm.IsLevelLow);
        Bind(() => TypeColor, vm => vm.TypeColor);
        Bind(() => LevelLowText, vm => vm.LevelLowText);
        Bind(() => Emblem, vm => vm.Emblem);
    }

    public bool FriendsEnabled
    {
        get { return _friendsPanel.activeSelf; }
        set { NGUITools.SetActive(_friendsPanel, value); }
    }

    public string TypeColor
    {
        get { return _typeColor; }
        set
        {
            _typeColor = value;
            // Converts a hex string such as "a4f587" into a Color for the type background.
            _typeBackGroind.color = ColorConverter.HexToColor(value);
        }
    }

    public string LevelLowText
    {
        get { return _levelNotEnoughLabel.text; }
        set { _levelNotEnoughLabel.text = value; }
    }

    public bool ShowLevelLow
    {
        get { return _levelNotEnough.activeSelf; }
        set { _levelNotEnough.SetActive(value); }
    }

    public string GuildTypeLabel
    {
        get { return _typeLabel.text; }
        set { _typeLabel.text = value; }
    }

    public string Members
    {
        get { return _membersLabel.text; }
        set { _membersLabel.text = value; }
    }

    public string Friends
    {
        get { return _friendsLabel.text; }
        set { _friendsLabel.text = value; }
    }

    public string Tokens
    {
        get { return _tokenLabel.text; }
        set { _tokenLabel.text = value; }
    }

    public string Name
    {
        get { return _nameLabel.text; }
        set { _nameLabel.text = value; }
    }

    public Emblem Emblem
    {
        get { return _guildEmblem.ViewModel.Emblem; }
        set { _guildEmblem.ViewModel.Emblem = value; }
    }

    public string Level
    {
        get { return _leveLabel.text; }
        set { _leveLabel.text = value; }
    }

    public bool IsVisible(Bounds inBounds, Transform relativeTo)
    {
        // Every row reports itself as visible, whatever bounds the carousel passes.
        return true;
    }

    public void SetItem(IGuildInfo item, bool isOptimizationCall = false)
    {
        // isOptimizationCall is not used. Assigning the guild fires every notification in the view
        // model's GuildInfo setter.
        ViewModel.GuildInfo = item;
    }

    #region Handlers events

    public void OnDropDownClick(IGuildInfo guildid)
    {
        // If this list is not inside a guilds dialog, for instance when it is shown in a
        // players-top dialog, that dialog is closed and a new guilds dialog is created. Either
        // way, the dialog then receives the guild and switches to its Info content.
        var guildsListViewModel = ViewModel.Parents.OfType<GuildsListViewModel>().FirstOrDefault();

        var parentDialog = guildsListViewModel.FindParent<DialogGuildsViewModel>();

        if (parentDialog == null)
        {
            var dialogPlayersTop = transform.GetComponentInParent<DialogPlayersTopMediatorBase>();
            if (dialogPlayersTop != null)
            {
                dialogPlayersTop.Close();
            }

            parentDialog = Use<IGuiManager>().CreateView<DialogGuildsMediator>().ViewModel;
        }

        parentDialog.GuildInfo = guildid;
        parentDialog.ContentCases = DialogGuildsViewModel.EContentCases.Info;
    }

    #endregion

    protected override void OnDispose()
    {
        // The handler is removed only when some click delegate is present.
        if (UIEventListener.Get(gameObject).onClick != null)
        {
            UIEventListener.Get(gameObject).onClick -= CreateDropDownMenu;
        }

        base.OnDispose();
    }

    private void RepositionObjectsOnPlane(bool topIsShown)
    {
        // With the top block shown, the info block returns to its recorded position. With it
        // hidden, the info block takes the top block's position.
        _guildInfoObjects.transform.localPosition = topIsShown
            ? _guildInfoObjectsStartPosition
            : _topPositionObject.transform.localPosition;
    }

    private void CreateDropDownMenu(GameObject sender)
    {
        var viewModelDropDown = ViewModel.CreateDropDownVM();
        var dropDownMediator = Use<IGuiManager>().CreateView<DropDownGuildsScenario>(viewModel: viewModelDropDown);
        // The dropdown is anchored to _dropDownAnchorElement and keyed by this row's instance id,
        // then run through the scenario service.
        dropDownMediator.Initialize(_dropDownAnchorElement, null, GetInstanceID());

        Use<IScenarioService>().StartScenario(dropDownMediator);
    }
}
