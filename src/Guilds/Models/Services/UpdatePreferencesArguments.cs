/*
 * Arguments carrying a `Preferences` object for the preferences update command.
 */
namespace Guilds.Models.Services
{
    public class UpdatePreferencesArguments : ServiceArguments
    {
        public Preferences Preferences { get; set; }
    }
}
