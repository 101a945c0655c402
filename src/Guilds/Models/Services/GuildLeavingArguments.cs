/*
 * Arguments naming the guild to leave and the guild to remove.
 */
namespace Guilds.Models.Services
{
    public class GuildLeavingArguments : ServiceArguments
    {
        public SId<Guild> GuildId { get; set; }
    }

    public class GuildRemovementArguments : ServiceArguments
    {
        public SId<Guild> GuildId { get; set; }
    }
}
