/*
 * Backs one announcement row. It holds the Announcement, fetches its author through the info
 * loading service, and exposes display values that fall back to empty ones whenever the player has
 * no current guild. SetAnnouncement must run before any property is read, because the properties
 * dereference the stored item. It releases bindings to a previous author and binds to the new
 * author's avatar and user-info Loaded flags and to the current guild. It then calls each handler
 * once by hand, so values that are already loaded are published. AllowDelete and the delete
 * command serve the row's dropdown.
 */
using Guilds;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;
using Guilds.SharedLogic;
using UnityEngine;

public class GuildEventScrollElementViewModel : ViewModelBase
{
    public GuildEventScrollElementViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
    }

    /// <summary>
    /// Null until SetAnnouncement runs.
    /// </summary>
    private Announcement _item;

    public void SetAnnouncement(Announcement item)
    {
        _item = item;

        // When the row is reused for another announcement, the old author's bindings are released
        // first, so the old author's loads no longer raise changes here.
        if (_eventSender != null)
        {
            Binder.Release(_eventSender);
            if (_eventSender.User != null)
            {
                Binder.Release(_eventSender.User);
            }
        }

        _eventSender = Use<IInfoLoadingService>().GetUserWithAvatarFromCacheOrDownload(item.Autor);

        Binder.BindProperty(_eventSender, e => e.Loaded, AvatarLoadedChanged);
        // Calling the handler directly with the current value covers an avatar that was already
        // loaded from the cache when bound.
        AvatarLoadedChanged(false, _eventSender.Loaded);
        Binder.BindProperty(_eventSender.User, e => e.Loaded, UserInfoLoadedChanged);
        UserInfoLoadedChanged(false, _eventSender.User.Loaded);

        // Role depends on the current guild's member list, so a guild change refreshes it.
        Binder.BindProperty(Use<IDataCenter>().Guild, model => model.CurrentGuild, GuildChanged);
        GuildChanged(null, Use<IDataCenter>().Guild.CurrentGuild);
    }

    private void GuildChanged(Guild oldValue, Guild newValue)
    {
        // When the guild is cleared nothing is raised here.
        if (newValue == null)
        {
            return;
        }

        // Once the guild reports ready its members can be read, so Role is raised again.
        Binder.BindProperty(newValue, model => model.IsReady, GuildLoaaded);
        UpdateItem();
    }

    private DelayedLoadableUserWithTexture _eventSender;

    private void UserInfoLoadedChanged(bool oldVal, bool newVal)
    {
        if (!newVal)
        {
            return;
        }
        PropertyChanged(() => Level);
        PropertyChanged(() => Name);
    }

    private void AvatarLoadedChanged(bool oldVal, bool newVal)
    {
        if (!newVal)
        {
            return;
        }
        PropertyChanged(() => Avatar);
    }

    private void GuildLoaaded(bool oldvalue, bool newvalue)
    {
        UpdateItem();
    }

    public void UpdateItem()
    {
        PropertyChanged(() => Role);
    }

    /// <summary>
    /// Gates every display property: with no current guild, Id is 0, Text, Name and Level are
    /// empty, Avatar is null and Time is a single space.
    /// </summary>
    private bool InGuild
    {
        get
        {
            return Use<IDataCenter>().Guild.CurrentGuild != null;
        }
    }

    public int Id
    {
        get
        {
            return InGuild ? _item.Id : 0;
        }
    }

    public string Text
    {
        get
        {
            return InGuild ? _item.Text : string.Empty;
        }
    }

    public GuildRole Role
    {
        get
        {
            // For example, an author still in GuildMembers yields that member's role, while an
            // author who has left yields NotInGuild.
            return InGuild && Use<IDataCenter>().Guild.CurrentGuild.GuildMembers.ContainsKey(_item.Autor) ? Use<IDataCenter>().Guild.CurrentGuild.GuildMembers[_item.Autor].GuildRole : GuildRole.NotInGuild;
        }
    }

    public string Name
    {
        get
        {
            return InGuild ? _eventSender == null ? string.Empty : _eventSender.User.UserName : string.Empty;
        }
    }

    public string Time
    {
        get
        {
            return InGuild ? ToolHelper.TimeStampToChatFormat(_item.Time) : " ";
        }
    }

    public Texture Avatar
    {
        get
        {
            return InGuild ? _eventSender == null ? null : _eventSender.Texture : null;
        }
    }

    public string Level
    {
        get
        {
            return InGuild ? _eventSender == null ? string.Empty : _eventSender.User.Level.ToString() : string.Empty;
        }
    }

    public bool AllowDelete
    {
        get
        {
            // A Head may delete any announcement. An Elder may delete only announcements whose
            // Autor equals their own UserId. Any other role, or no member record, may delete none.
            if (Use<IDataCenter>().Guild.PlayerGuildMember != null && Use<IDataCenter>().Guild.PlayerGuildMember.GuildRole == GuildRole.Head)
            {
                return true;
            }
            return Use<IDataCenter>().Guild.PlayerGuildMember != null && Use<IDataCenter>().Guild.PlayerGuildMember.GuildRole == GuildRole.Elder && _item.Autor == Use<IDataCenter>().Guild.PlayerGuildMember.UserId;
        }
    }

    public void AnnouncementDeleteCommand(int eventId)
    {
        // Only sends the command with the id; nothing here removes the row.
        Use<IGuildSharedLogicCommands>().AnnouncementDeleteCommand(new AnnouncementDeleteArguments
        {
            AnnouncementId = eventId
        });
    }

    public UnityEngine.Color GetColorByRole(GuildRole value)
    {
        return Use<IDataCenter>().Definitions.GuildOptions.RoleColors[value];
    }
}
