/*
 * Searches guilds by name with search options and requests the top guilds.
 */
using GuildSearchOptions = Guilds.Models.GuildHouse.GuildSearchOptions;

public interface IGuildService : IServiceBase, IModelService
{
	void SearchGuild(string name, GuildSearchOptions options);

	void GetGuildsTop();
}
