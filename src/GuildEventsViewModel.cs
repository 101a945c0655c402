/*
 * Supplies the announcement rows: it uses the current guild's GuildHouse Announcements as the
 * source and clears the list when there is no guild. Each row is set up through SetAnnouncement,
 * and rows are ordered by descending Id.
 */
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.SharedLogic;
using Guilds.Views;

public class GuildEventsViewModel : SubListVM<Announcement, GuildEventScrollElementViewModel>
{
    public GuildEventsViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        // Bound for later guild changes and also called once, so a guild that is already present
        // fills the list at once.
        Binder.BindProperty(Use<IDataCenter>().Guild, model => model.CurrentGuild, (value, newValue) =>
        {
            UpdateAnnouncment();
        });
        UpdateAnnouncment();
    }

    protected override void InitializeViewModel(Announcement item, GuildEventScrollElementViewModel viewModel)
    {
        viewModel.SetAnnouncement(item);
    }

    protected override int CompareViewModels(GuildEventScrollElementViewModel x, GuildEventScrollElementViewModel y)
    {
        // Comparing y to x sorts descending, for example ids 3, 7, 5 become 7, 5, 3.
        return y.Id.CompareTo(x.Id);
    }

    private void UpdateAnnouncment()
    {
        if (Use<IDataCenter>().Guild.CurrentGuild != null)
        {
            SetSource(Use<IDataCenter>().Guild.CurrentGuild.GuildHouse, p => p.Announcements);
        }
        else
        {
            Clear();
        }
    }

    public bool ScrollViewLargeMode
    {
        get
        {
            var member = Use<IDataCenter>().Guild.PlayerGuildMember;
            // True unless the player has a member record that allows writing events.
            return !(member != null && member.AllowWriteEvents);
        }
    }
}
