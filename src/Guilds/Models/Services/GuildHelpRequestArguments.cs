/*
 * Arguments for guild help commands: asking for an item, answering a help request message by its
 * id, and releasing a help cooldown for an item with a `ReleaseRequest` flag.
 */
namespace Guilds.Models.Services
{
    public class ReleaseHelpCooldownArguments : ServiceArguments
    {
        public bool ReleaseRequest { get; set; }
        public string ItemId { get; set; }
    }

    public class GuildHelpRequestArguments : ServiceArguments
    {
        public string ItemId { get; set; }
    }

    public class GuildHelpResponseArguments : ServiceArguments
    {
        public int MessageId { get; set; }
    }
}
