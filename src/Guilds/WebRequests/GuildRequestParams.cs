/*
 * Parameter objects for guild web requests: a guild search, a single guild's info, a batch of user
 * info and a batch of guild info. Each holds only settable properties and has a parameterless
 * constructor.
 */
using Guilds.Models;
using GuildSearchOptions = Guilds.Models.GuildHouse.GuildSearchOptions;

namespace Guilds.WebRequests
{
    public class SearchGuildRequest : IRequestParams
    {
        public SearchGuildRequest()
        {
        }

        public string Input { get; set; }
        public int PlayerLevel { get; set; }
        public GuildSearchOptions GuildSearchOptions { get; set; }
        public string[] Excluded { get; set; }
        public int Tokens { get; set; }
    }

    public class GuildInfoRequest : IRequestParams
    {
        public GuildInfoRequest()
        {
            
        }

        public SId<Guild> GuildId { get; set; }
    }

    public class UsersInfoesRequest : IRequestParams
    {
        public UsersInfoesRequest()
        {
        }
        
        /// <summary>
        /// Unlike the other classes, these property names are lowercase. That affects any
        /// name-based serialization of this request.
        /// </summary>
        public UserId[] users { get; set; }
        public bool links { get; set; }
        public int version { get; set; }
    }

    public class GuildsInfoesRequest : IRequestParams
    {
        public GuildsInfoesRequest()
        {
        }

        public string[] GuildIds { get; set; }
    }
}
