namespace GuildChat
{
    using Guilds.Models;

    /// <summary>
    /// The emblem and name of one guild, for the guild icon in chat cards. Guild may be null or
    /// not yet loaded: the icon then stays empty.
    /// </summary>
    public class GuildIconViewModel : ViewModelBase
    {
        private IGuildInfo guild;

        public GuildIconViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public IGuildInfo Guild
        {
            get { return guild; }
            set
            {
                guild = value;
                PropertyChanged(() => Emblem);
                PropertyChanged(() => GuildName);
            }
        }

        public Emblem Emblem
        {
            get { return guild != null && guild.Loaded ? guild.Emblem : null; }
        }

        public string GuildName
        {
            get { return guild != null && guild.Loaded ? guild.Name : string.Empty; }
        }
    }
}
