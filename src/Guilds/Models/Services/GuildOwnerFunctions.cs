/*
 * Arguments for changing a member's role and for filling the player's own energy help request.
 * `EnergyHelpModel` sets `Energy` to the positive gain it observed.
 */
namespace Guilds.Models.Services
{
    public class RoleChangingArguments : ServiceArguments
    {
        public UserId UserId { get; set; }
        public GuildRole GuildRole { get; set; }
    }

    public class FillSelfEnergyRequestArguments:ServiceArguments
    {
        public int Energy { get; set; }
    }
}
