/*
 * Arguments for creating a guild and for changing one. The change form has no `Name` or `Emblem`,
 * so only the description, type and minimum entry level can be sent.
 */
namespace Guilds.Models.Services
{
    public class GuildCreationArguments : ServiceArguments
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Emblem Emblem { get; set; }
        public GuildType GuildType { get; set; }
        public int MinimumEntryLevel { get; set; }
    }

    public class GuildChangeArguments : ServiceArguments
    {
        public string Description { get; set; }
        public GuildType GuildType { get; set; }
        public int MinimumEntryLevel { get; set; }
    }
}
