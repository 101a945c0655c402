/*
 * Shows a guild's info panel: level, name, description, type, member, friend, token and help
 * counts, the emblem, and a minimum-level notice. Values and button states come through bindings
 * to GuildInfoViewModel. OnCreate maps the two button clicks and creates the emblem child view,
 * which the GuildInfo setter then writes into. The left button edits the player's own guild or
 * joins another one, branching on the view model's CanJoin code into dialogs. The right button
 * leaves the guild, asking for confirmation when it is the player's own, ready guild.
 */
using System;
using System.IO;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models;
using Guilds.Models.Services;
using UnityEngine;

[PlatformSpecificView(RunPlatform.Develop | RunPlatform.Android | RunPlatform.iOS | RunPlatform.Amazon | RunPlatform.Wp, typeof(GuildInfoMediator), "DialogGuilds")]
public class GuildInfoMediator : ViewBaseForViewModel<GuildInfoViewModel>
{
    [SerializeField]
    private UIButton _editGuildButton;

    [SerializeField]
    private UIButton _leaveGuildButton;

    [SerializeField]
    private UILabel _level;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private UILabel _description;

    [SerializeField]
    private UILabel _guildType;

    [SerializeField]
    private UILabel _members;

    [SerializeField]
    private UILabel _friends;

    [SerializeField]
    private UILabel _tokens;

    [SerializeField]
    private UILabel _helps;

    [SerializeField]
    private UILabel _needLevel;

    /// <summary>
    /// Created in CreateEmblemView; the GuildInfo setter dereferences it, so OnCreate must have run
    /// before GuildInfo is set.
    /// </summary>
    private GuildEmblemSpriteMediator guildEmblem;

    /// <summary>
    /// Kept so the getter returns the last value passed to ButtonEnable.
    /// </summary>
    private bool _isLeaveGuildAvailable;

    private IGuildInfo _guildInfo;

    public GuildInfoMediator()
    {
    }

    private bool IsEditGuildAvailable
    {
        get
        {
            // Edit availability hides or shows the whole button, whereas the leave button stays
            // visible and goes through ButtonEnable.
            return _editGuildButton.gameObject.activeSelf;
        }
        set
        {
            _editGuildButton.gameObject.SetActive(value);
        }
    }

    private bool IsLeaveGuildAvailable
    {
        get
        {
            return _isLeaveGuildAvailable;
        }
        set
        {
            _isLeaveGuildAvailable = value;
            _leaveGuildButton.ButtonEnable(value);
        }
    }

    protected override void PrepareBindings()
    {
        // The left button is the edit/join button and the right one is the leave button, matching
        // the view model's Left and Right names.
        Bind(() => IsEditGuildAvailable, vm => vm.LeftButtonEnabled);
        Bind(() => IsLeaveGuildAvailable, vm => vm.RightButtonEnabled);
        Bind(() => Level, vm => vm.Level);
        Bind(() => Name, vm => vm.Name);
        Bind(() => Desc, vm => vm.Description);
        Bind(() => GuildType, vm => vm.GuildType);
        Bind(() => Members, vm => vm.Members);
        Bind(() => Friends, vm => vm.Friends);
        Bind(() => Tokens, vm => vm.Tokens);
        Bind(() => Helps, vm => vm.Helps);
        Bind(() => EditButtonText, vm => vm.LeftButtonText);
        Bind(() => LeavButtonText, vm => vm.RightButtonText);
        Bind(() => GuildInfo, vm => vm.GuildInfo);
        // The minimum-level label is visible only when CantJoinByLevel is true.
        Bind(() => MinLevel, vm => vm.CantJoinByLevel);
        Bind(() => MinLevelText, vm => vm.MinLevelText);
    }

    public string MinLevelText
    {
        get
        {
            return _needLevel.text;
        }
        set
        {
            _needLevel.text = value;
        }
    }

    public bool MinLevel
    {
        get
        {
            return _needLevel.gameObject.activeSelf;
        }
        set
        {
            _needLevel.gameObject.SetActive(value);
        }
    }

    public IGuildInfo GuildInfo
    {
        get
        {
            return _guildInfo;
        }
        set
        {
            _guildInfo = value;
            // A null GuildInfo gives a new empty Emblem, so the emblem view does not keep the
            // previous guild's emblem.
            if (value == null) {
                guildEmblem.ViewModel.Emblem = new Emblem();
            } else {
                guildEmblem.ViewModel.Emblem = value.Emblem;
            }
        }
    }

    private void ShowCooldownDialog()
    {
        // Opens the cooldown notice. Its text carries the wait time, and SpeedUpWatcher receives
        // that wait converted from milliseconds.
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(this);
        var dialogTitleKey = "guild_request_entry_cooldown_dialog_title";
        var dialogTextKey = "guild_request_entry_cooldown_dialog_text";
        dialog.InitOK(Locale.Get(dialogTitleKey), Locale.Get(dialogTextKey, ViewModel.RequestCooldownWaitTimeText), "close", true);

        // The lambda re-reads RequestCooldownWaitTimeText each time it is called, so the message
        // can show an up-to-date wait.
        dialog.InitDynamicMessage(Locale.Get(dialogTitleKey), Locale.Get(dialogTextKey, ViewModel.RequestCooldownWaitTimeText), () => Locale.Get(dialogTextKey, ViewModel.RequestCooldownWaitTimeText));
        dialog.UpdateComplexLabel();
        SpeedUpWatcher.Create(TimeSpan.FromMilliseconds(ViewModel.RequestCooldownWaitTime), dialog, null);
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

    public string EditButtonText
    {
        get
        {
            // Single throws unless the button holds exactly one UILabel among its children; the
            // hidden button counts too, as its text is set while it is hidden.
            return _editGuildButton.GetComponentsInChildren<UILabel>(true).Single().text;
        }
        set
        {
            _editGuildButton.GetComponentsInChildren<UILabel>(true).Single().text = value;
        }
    }

    public string LeavButtonText
    {
        get
        {
            return _leaveGuildButton.GetComponentsInChildren<UILabel>(true).Single().text;
        }
        set
        {
            _leaveGuildButton.GetComponentsInChildren<UILabel>(true).Single().text = value;
        }
    }

    public string Name
    {
        get
        {
            return _name.text;
        }
        set
        {
            _name.text = value;
        }
    }

    public string Desc
    {
        get
        {
            return _description.text;
        }
        set
        {
            _description.text = value;
        }
    }

    public string GuildType
    {
        get
        {
            return _guildType.text;
        }
        set
        {
            _guildType.text = value;
        }
    }

    public string Members
    {
        get
        {
            return _members.text;
        }
        set
        {
            _members.text = value;
        }
    }

    public string Friends
    {
        get
        {
            return _friends.text;
        }
        set
        {
            _friends.text = value;
        }
    }

    public string Tokens
    {
        get
        {
            return _tokens.text;
        }
        set
        {
            _tokens.text = value;
        }
    }

    public string Helps
    {
        get
        {
            return _helps.text;
        }
        set
        {
            _helps.text = value;
        }
    }

    public override void OnCreate()
    {
        // Both handlers read the view model's state when clicked rather than when mapped.
        Events.Map(_editGuildButton.onClick, OnEditOrJoinButtonClick);
        Events.Map(_leaveGuildButton.onClick, OnLeaveButtonClick);
        // Created here so the GuildInfo setter has an emblem view model to write into.
        CreateEmblemView();
    }

    public void CreateEmblemView()
    {
        var vm = ViewModel.PrepareEmblemVM();
        guildEmblem = Use<IGuiManager>().CreateView<GuildEmblemSpriteMediator>(this.gameObject, null, vm);
        guildEmblem.transform.localPosition = new Vector3(-252, 150);
    }

    private void OnLeaveButtonClick()
    {
        // Confirmation applies only to the player's own, ready guild; in any other state
        // RightButtonClick runs directly.
        if (ViewModel.IsReady && ViewModel.IsMyGuild)
        {
            var dialog = Use<IGuiManager>().CreateView<DialogYesNoMediator>();
            // If CanClickRightButton is not Ok, an OK-only dialog shows the same LeaveConfirmText
            // key and nothing else happens.
            if (ViewModel.CanClickRightButton.IsOk())
            {
                dialog.InitYesNo(Use<ILocale>().GetString("guild_exit"), Use<ILocale>().GetString(ViewModel.LeaveConfirmText), "yes", "no");
                dialog.OnConfirm += b =>
                {
                    // Leaving runs only from the dialog's confirm callback.
                    ViewModel.RightButtonClick();
                };
            }
            else
            {
                dialog.InitOK(Use<ILocale>().GetString("guild_exit"), Use<ILocale>().GetString(ViewModel.LeaveConfirmText), "close");
            }
        }
        else
        {
            ViewModel.RightButtonClick();
        }
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.ChildComponent;
        }
    }

    private void OnEditOrJoinButtonClick()
    {
        // For the player's own guild, the button edits without any join checks.
        if (ViewModel.IsMyGuild)
        {
            ViewModel.ProcceedEditOrJoin();
            return;
        }

        // Ok joins an Open guild at once and asks yes/no first for a ByRequest guild; any other
        // guild type does nothing. UserHasGuild and NoPlace show JoinText in an OK-only dialog,
        // RequestCooldown shows the timed cooldown dialog, and every other code shows its own
        // Title and Text keys.
        switch (ViewModel.CanJoin)
        {
            case Guilds.Models.Services.ErrorCode.Ok:
                if (ViewModel.GuildInfo.GuildType == Guilds.Models.GuildType.Open)
                {
                    ViewModel.ProcceedEditOrJoin();
                }
                else if (ViewModel.GuildInfo.GuildType == Guilds.Models.GuildType.ByRequest)
                {
                    var dialog = Use<IGuiManager>().CreateView<DialogYesNoMediator>();
                    dialog.InitYesNo(Use<ILocale>().GetString("join_guild_title"), Use<ILocale>().GetString(ViewModel.JoinText), "yes", "no");
                    dialog.OnConfirm += b =>
                    {
                        ViewModel.ProcceedEditOrJoin();
                    };
                }
                break;
	        // The braces keep this dialog variable in its own block. Without them it would sit at
	        // switch-block scope, which encloses the Ok case's dialog, and C# rejects reusing the
	        // name there.
	        case Guilds.Models.Services.ErrorCode.UserHasGuild:
	        case Guilds.Models.Services.ErrorCode.NoPlace:
		        {
			        var dialog = Use<IGuiManager>().CreateView<DialogYesNoMediator>();
			        dialog.InitOK(Use<ILocale>().GetString("join_guild_title"), Use<ILocale>().GetString(ViewModel.JoinText), "close");
		        }
		        break;
            case Guilds.Models.Services.ErrorCode.RequestCooldown:
                ShowCooldownDialog();
                break;
	        default:
		        // Uses the error code's own Title and Text keys, so new codes need no case of
		        // their own.
		        Use<IGuiManager>().CreateView<DialogYesNoMediator>().InitOK(
                    Use<ILocale>().Get(ViewModel.CanJoin.Title()), 
                    Use<ILocale>().Get(ViewModel.CanJoin.Text()), "close");
		        break;
        }
    }
}
