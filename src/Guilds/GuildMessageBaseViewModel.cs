/*
 * Loads the guild named by a message into GuildInfo through IInfoLoadingService, and tells
 * subclasses it is usable by calling NotifyPropertyChangedOnGuildLoaded. That call happens at
 * once, or later from a binding on the guild's Loaded flag. Subclasses call GetGuildInfo from Init
 * and override the notify method to announce their own guild-dependent properties.
 */
namespace Guilds
{
    using Guilds.Models;
    using Guilds.Models.Messages;

    /// <summary>
    /// Base for private messages that name a guild: loads that guild's info (from the cache or the
    /// server) into GuildInfo and calls NotifyPropertyChangedOnGuildLoaded once it has loaded.
    /// </summary>
    public class GuildMessageBaseViewModel<TD> : MessageBaseViewModel<TD>
        where TD : Message, new()
    {
        private IGuildInfo guildInfo;

        public GuildMessageBaseViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public IGuildInfo GuildInfo
        {
            get { return guildInfo; }
            protected set { guildInfo = value; }
        }

        protected void GetGuildInfo(SId<Guild> guildId)
        {
            if (guildInfo != null)
            {
                // Drops this binder's bindings on the previous guild.
                Binder.Release(guildInfo);
            }
            // An empty id clears the guild and still notifies, so the view shows no guild.
            if (string.IsNullOrEmpty(guildId.Value))
            {
                guildInfo = null;
                NotifyPropertyChangedOnGuildLoaded();
                return;
            }
            GuildInfo loading = Use<IInfoLoadingService>().GetGuildFromCacheOrDownload(guildId);
            // GuildInfo holds the object at once, before it has loaded.
            guildInfo = loading;
            if (loading.Loaded)
            {
                NotifyPropertyChangedOnGuildLoaded();
                return;
            }
            // Reacts only to a change to true, and only while this guild is still current, so a
            // later GetGuildInfo for another guild turns the old load's completion into a no-op.
            Binder.BindProperty(loading, g => g.Loaded, (oldValue, newValue) =>
            {
                if (newValue && guildInfo == loading)
                {
                    NotifyPropertyChangedOnGuildLoaded();
                }
            });
        }

        protected virtual void NotifyPropertyChangedOnGuildLoaded()
        {
            PropertyChanged(() => GuildInfo);
        }
    }
}
