/*
 * Shows one guild announcement as a list row by copying text, author role, name, time, avatar and
 * level from the row view model onto NGUI widgets. When the view model's AllowDelete holds,
 * clicking the row opens a dropdown with a single delete entry anchored to the background sprite.
 * The choice comes back through AcceptDropDownResult, which sends the delete command for the row's
 * announcement id. The click handler is attached in Awake and detached in OnDispose.
 */
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using Guilds.Models.Services;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(GuildEventScrollElementMediator), "GuildEventScrollElement")]
public class GuildEventScrollElementMediator : ViewBaseForViewModel<GuildEventScrollElementViewModel>, IDropDownButtonScenarioAcceptor
{
	[SerializeField]
	private UILabel _eventLabel;

	[SerializeField]
	private UILabel _level;

	[SerializeField]
	private UILabel _roleLabel;

	[SerializeField]
	private UILabel _nameLabel;

	[SerializeField]
	private UILabel _timeLabel;

	[SerializeField]
	private UITexture _avatar;

	[SerializeField]
	private UISprite _defaultAvatar;

	[SerializeField]
	private UISprite _bgSprite;

	[SerializeField]
	private UIEventListener _eventListener;

    /// <summary>
    /// Backs Role, because the role label holds localized text that cannot be read back as an enum
    /// value.
    /// </summary>
    private GuildRole _role;

    public GuildEventScrollElementMediator()
    {
    }

    private void Awake()
    {
        // Paired with the removal in OnDispose, so clicks stop reaching this mediator once it is
        // disposed.
        _eventListener.onClick+=OnScrollClick;
    }

    protected override void OnDispose()
    {
        _eventListener.onClick -= OnScrollClick;
        base.OnDispose();
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        // The view model raises PropertyChanged for Role, Name, Level and Avatar, naming these
        // same properties, as guild and author data load.
        Bind(() => Text, vm => vm.Text);
        Bind(() => Role, vm => vm.Role);
        Bind(() => Name, vm => vm.Name);
        Bind(() => Time, vm => vm.Time);
        Bind(() => Avatar, vm => vm.Avatar);
        Bind(() => Level, vm => vm.Level);
    }

    public string Text
    {
        get
        {
            return _eventLabel.text;
        }
        set
        {
            _eventLabel.text = value;
        }
    }
    public GuildRole Role
    {
        get
        {
            return _role;
        }
        set
        {
            _role = value;
            // The view model returns NotInGuild when there is no current guild or the author is
            // not among its members. Former members therefore get the default color and the
            // old_member label instead of a role color lookup.
            if (value == GuildRole.NotInGuild)
            {
                _bgSprite.color = Constants.Styles.Colors.ScrollDefaultColor;
                _roleLabel.text = Locale.Instance.GetString("old_member");
            }
            else
            {
                _bgSprite.color = ViewModel.GetColorByRole(value);
                _roleLabel.text = Locale.Instance.GetString(MessageAttribute.GetMessageByEnum(value));
            }
        }
    }
    public string Name
    {
        get
        {
            return _nameLabel.text;
        }
        set
        {
            _nameLabel.text = value;
        }
    }
    public string Time
    {
        get
        {
            return _timeLabel.text;
        }
        set
        {
            _timeLabel.text = value;
        }
    }
    public string Level
    {
        get
        {
            return _level.text;
        }
        set
        {
            _level.text = value;
        }
    }
    public Texture Avatar
    {
        get
        {
            return _avatar.mainTexture;
        }
        set
        {
            // The default sprite is visible only while no texture is set, for example before the
            // author's avatar has loaded and the view model yields null.
            _defaultAvatar.enabled = value == null;
            _avatar.mainTexture = value;
        }
    }

    public void OnScrollClick(GameObject sender)
    {
        if (!ViewModel.AllowDelete)
        {
            return;
        }
        // The dropdown view model is created as a child of this row's view model. Its only entry
        // has id 0, the value AcceptDropDownResult checks.
        var dropdownVm = ViewModel.CreateChildViewModel<DropDownButtonScenarioViewModel>();
        dropdownVm.Initialize(new List<DropDownValue>
        {
            new DropDownValue(0, Locale.Get("delete"), ColoredButton.ButtonColors.GREEN)
        }, null, DropDownSide.Right, ArrowAlign.Top);
        var ddScenario = Use<IGuiManager>().CreateView<SimpleDropDownScenario>(null, null, dropdownVm);
        // This mediator implements the dropdown acceptor interface and is passed together with its
        // instance id.
        ddScenario.Initialize(_bgSprite, this, GetInstanceID());
        Use<IScenarioService>().StartScenario(ddScenario);
    }

    public void AcceptDropDownResult(DropDownValue result)
    {
        // Only id 0 deletes; a null result or any other id does nothing.
        if (result != null && result.Id == 0)
        {
            ViewModel.AnnouncementDeleteCommand(ViewModel.Id);
        }
    }

    /// <summary>
    /// Sends the delete at once, with no dropdown result to check.
    /// </summary>
    public void OnDropDownClick()
    {
        ViewModel.AnnouncementDeleteCommand(ViewModel.Id);
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.ChildComponent;
        }
    }
}
