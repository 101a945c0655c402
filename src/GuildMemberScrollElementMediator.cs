/*
 * Unity view for one row of the guild member scroll list, bound to a GuildMemberViewModel.
 * PrepareBindings links each view property to the view model, and the property setters push values
 * into the row's labels, sprites and objects. The carousel hands each row a MemberData through
 * SetItem, which only stores it on the view model. The options button, or a tap on the row when
 * the view model's IsMyGuild is false, opens a drop-down scenario. The chosen id comes back
 * through AcceptDropDownResult and maps to role, kick, mute, unmute or invite actions, and kick
 * and mute first ask for confirmation.
 */
using UnityEngine;
using Garsatia.Gui;
using Garsatia.Core.Config;

/// <summary>
/// Registers this view and its prefab name for the listed platforms.
/// </summary>
[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof (GuildMemberScrollElementMediator), "GuildMemberScrollElementPrefab")]
public class GuildMemberScrollElementMediator : ViewBaseForViewModel<GuildMemberViewModel>, IDropDownButtonScenarioAcceptor, ICarouselItem<MemberData>
{
    [SerializeField] private UILabel _order; [SerializeField] private UILabel _level; [SerializeField] private UITexture _avatar; [SerializeField] private GameObject _mute; [SerializeField] private UILabel _name; [SerializeField] private UILabel _role; [SerializeField] private UILabel _helps; [SerializeField] private UILabel _tokens; [SerializeField] private UIButton _options;
    [SerializeField] private UISprite _background, _defaultAvatar, _orderBackground, _socialIcon;
    [SerializeField] private UIWidget _dropDownAnchorElement;

    private DropDownGuildsScenario _dropDownScenario;

    public void Clear(){}

    public override void OnCreate() 
    {
        Events.Map(_options.onClick, OptionsClick);
        // A tap anywhere on the row opens the options only when ViewModel.IsMyGuild is false;
        // otherwise only the options button does.
        UIEventListener.Get(gameObject).onClick += clicked =>
                                                       {
                                                           if (!ViewModel.IsMyGuild) OptionsClick();
                                                       };
    }

    private void OptionsClick()
    {
        // The scenario is stored so OnDispose can close it. Initialize gets the anchor widget,
        // this row as the acceptor of the result, and the row's instance id.
        _dropDownScenario = this.Use<IGuiManager>().CreateView<DropDownGuildsScenario>(viewModel: ViewModel.GetDropDownVM());
        _dropDownScenario.Initialize(_dropDownAnchorElement, this, GetInstanceID());
        this.Use<IScenarioService>().StartScenario(_dropDownScenario);
    }

    public void AcceptDropDownResult(DropDownValue result)
    {
        if(result == null) return;

        // Ids 2 to 6 open the role dialog, confirm a kick, confirm a mute, unmute and invite; any
        // other id leads to no action.
        switch (result.Id)
        {
            case 1:
                break;
            case 2:
                this.Use<IGuiManager>().CreateView<DialogGuildRoleMediator>(viewModel: ViewModel.CreateRoleVM());
                break;
            case 3:
                var kickDialog = this.Use<IGuiManager>().CreateView<DialogYesNoMediator>();
                kickDialog.InitYesNo(
                    Locale.Get("kick_from_guild"), Locale.Get("kick_message", ViewModel.Name), "yes", "no");
                // The kick runs only if the dialog is confirmed; KikUser ignores the dontAskAgain
                // flag.
                kickDialog.OnConfirm += KikUser;
                break;
            case 4:
                var muteDialog = this.Use<IGuiManager>().CreateView<DialogYesNoMediator>();
                muteDialog.InitYesNo(
                    Locale.Get("mute_member"), Locale.Get("mute_confirm", ViewModel.Name), "yes", "no");
                muteDialog.OnConfirm += MuteUser;
                break;
            case 5:
                ViewModel.UnMute();
                break;
            case 6:
                ViewModel.InviteFriend();
                break;
        }
    }

    private void MuteUser(bool dontAskAgain)
    {
        ViewModel.Mute();
    }

    private void KikUser(bool dontAskAgain)
    {
        ViewModel.Kick();
    }

    bool SocialAvailable
    {
        get { return _socialIcon.gameObject.activeSelf; }
        set { NGUITools.SetActive(_socialIcon.gameObject, value); }
    }
    string SocialSpriteName
    {
        get { return _socialIcon.spriteName; }
        // A null name is ignored, so the sprite keeps its previous name.
        set
        {
            if (value != null)
                _socialIcon.spriteName = value;
        }
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        Bind(() => Avatar, vm => vm.Avatar);
        Bind(() => Name, vm => vm.Name);
        Bind(() => Tokens, vm => vm.Tokens);
        Bind(() => Helps, vm => vm.Helps);
        Bind(() => Order, vm => vm.Order);
        Bind(() => Role, vm => vm.Role);
        Bind(() => ScrollBgColor, vm => vm.ScrollBgColor);
        Bind(() => Level, vm => vm.Level);
        Bind(() => OptionsEnabled, vm => vm.OptionsEnabled);
        Bind(() => MuteEnabled, vm => vm.MuteEnabled);
        Bind(() => SocialSpriteName, vm => vm.SocialSpriteName);
        Bind(() => SocialAvailable, vm => vm.SocialAvailable);
    }

    public bool MuteEnabled
    {
        get { return _mute.activeSelf; }
        set { _mute.SetActive(value); }
    }

    public bool OptionsEnabled
    {
        get { return _options.gameObject.activeSelf; }
        set { _options.gameObject.SetActive(value); }
    }

    public Texture Avatar
    {
        get { return _avatar.mainTexture; }
        set
        {
            // Unity objects convert to bool, so the default avatar sprite shows exactly when no
            // texture is assigned.
            _defaultAvatar.enabled = !value;
            _avatar.mainTexture = value;
        }
    }

    public string Name
    {
        get { return _name.text; }
        set { _name.text = value; }
    }

    public string Level
    {
        get { return _level.text; }
        set { _level.text = value; }
    }

    public string Helps
    {
        get { return _helps.text; }
        set { _helps.text = value; }
    }

    public string Tokens
    {
        get { return _tokens.text; }
        set { _tokens.text = value; }
    }

    public string Order
    {
        get { return _order.text; }
        set { _order.text = value; }
    }

    public string Role
    {
        get { return _role.text; }
        set { _role.text = value; }
    }

    public Color ScrollBgColor
    {
        get { return _background.color; }
        set
        {
            // Both backgrounds get the same color, so the order badge matches the row.
            _orderBackground.color = value;
            _background.color = value;
        }
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    /// <summary>
    /// Returns true whatever the bounds.
    /// </summary>
    public bool IsVisible(Bounds inBounds, Transform relativeTo)
    {
        return true;
    }

    public void SetItem(MemberData item, bool isOptimizationCall = false)
    {
        // Only stores the item on the view model; isOptimizationCall is not used here.
        ViewModel.Mem = item;
    }

    protected override void OnDispose()
    {
        // Closes any open drop-down before base disposal, so it does not outlive the row.
        if(_dropDownScenario != null) _dropDownScenario.Close();
        base.OnDispose();
    }
}
