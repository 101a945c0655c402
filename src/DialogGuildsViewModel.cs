using System.Collections.Generic;
using System.Linq;
using Guilds.Models;

/// <summary>
/// The guilds dialog: which content it shows (search and create when the player has no guild,
/// a guild's info, editing, the emblem editor) and the guild that the info content shows.
/// </summary>
public class DialogGuildsViewModel : ViewModelBase
{
    public enum EContentCases
    {
        Join,
        Info,
        InfoOnly,
        Edit,
        Emblem,
        GuildInfoWithInformation,
        GuildInfoProfileOnly
    }

    private EContentCases _contentCases;
    private IGuildInfo _guildInfo;

    public DialogGuildsViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    public EContentCases ContentCases
    {
        get { return _contentCases; }
        set
        {
            _contentCases = value;
            PropertyChanged(() => ContentCases);
            PropertyChanged(() => IsJoinVisible);
            PropertyChanged(() => IsInfoVisible);
            PropertyChanged(() => IsEditVisible);
            PropertyChanged(() => IsEmblemVisible);
            // Info with no guild chosen shows the player's own guild, once its content shows.
            if (IsInfo(value))
            {
                GuildInfo = _guildInfo ?? Use<IDataCenter>().Guild.CurrentGuild;
            }
        }
    }

    public IGuildInfo GuildInfo
    {
        get { return _guildInfo; }
        set
        {
            _guildInfo = value;
            // The info and member list contents show this guild while they show; they take it when
            // the info content comes up.
            foreach (IViewModel child in IsInfo(_contentCases) ? Descendants(this) : Enumerable.Empty<IViewModel>())
            {
                GuildInfoViewModel info = child as GuildInfoViewModel;
                if (info != null)
                {
                    info.GuildInfo = value;
                }
                GuildMembersListViewModel members = child as GuildMembersListViewModel;
                if (members != null)
                {
                    members.GuildInfo = value;
                }
            }
            PropertyChanged(() => GuildInfo);
        }
    }

    public bool IsJoinVisible { get { return _contentCases == EContentCases.Join; } }
    public bool IsInfoVisible { get { return IsInfo(_contentCases); } }
    public bool IsEditVisible { get { return _contentCases == EContentCases.Edit; } }
    public bool IsEmblemVisible { get { return _contentCases == EContentCases.Emblem; } }

    /// <summary>
    /// Opens on the player's own guild, or on search and create when the player has none.
    /// </summary>
    public void InitWithPlayersGuild()
    {
        Guild guild = Use<IDataCenter>().Guild.CurrentGuild;
        ContentCases = guild != null ? EContentCases.Info : EContentCases.Join;
        GuildInfo = guild;
    }

    private static bool IsInfo(EContentCases value)
    {
        return value == EContentCases.Info || value == EContentCases.InfoOnly ||
            value == EContentCases.GuildInfoWithInformation || value == EContentCases.GuildInfoProfileOnly;
    }

    private static IEnumerable<IViewModel> Descendants(ViewModelBase vm)
    {
        // A destroyed view's view model stays among its parent's children with its fields nulled.
        foreach (ViewModelBase child in vm.Children.OfType<ViewModelBase>().Where(c => !c.IsDisposed).ToList())
        {
            yield return child;
            foreach (IViewModel grandChild in Descendants(child))
            {
                yield return grandChild;
            }
        }
    }
}
