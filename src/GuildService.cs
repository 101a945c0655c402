/*
 * Fetches guild search results and the global guild top through JSON requests, parses the replies
 * into the data center's guild models, stores the guilds in the info cache and sets ready flags.
 * Each request first clears its flag, and the success handler sets it again. The shared error
 * handler does nothing, so a failed request leaves the flag false.
 */
using System.Collections.Generic;
using System.Linq;
using Guilds.WebRequests;
using Scripts.Common.Helpers;
using Utils;

using Guilds;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;
using GuildSearchOptions = Guilds.Models.GuildHouse.GuildSearchOptions;

public class GuildService : ServiceBase, IGuildService
{
    public void SearchGuild(string input, GuildSearchOptions options)
    {
		// The current guild's id goes in Excluded, or an empty array when the player has no guild;
		// level and token count are sent with the input.
		var request_params = new SearchGuildRequest()
		{
			Input = input,
			PlayerLevel = Use<IDataCenter>().PlayerModel.Level,
			GuildSearchOptions = options,
			Tokens = Use<IDataCenter>().Tokens.TokensCount,
            Excluded = Use<IDataCenter>().Guild.CurrentGuild != null ? new [] {Use<IDataCenter>().Guild.CurrentGuild.GuildId.Value} : new string[0]
		};
		// Marks the search as running, so the finished flag turns true only once results are
		// parsed.
		Use<IModelParser>().SetProperty(Use<IDataCenter>().Guild.GuildHouse, h => h.GuildSearchFinished, false);
        CreateJsonRequest(string.Format("get guilds with input {0}", input), Use<IConfig>().FindGuildURL,
                            request_params,
                            GuildsRecieved, SearchGuildError);
    }

    public void GetGuildsTop()
    {
        Use<IDataCenter>().Guild.IsGlobalTopReady = false;
        CreateJsonRequest("get guilds top", Use<IConfig>().GuildsTopUrl,
                          null,
                          GuildsTopRecieved, SearchGuildError);
    }

    private void SearchGuildError(RequestLoader loader)
    {
		
    }

    private void GuildsRecieved(RequestLoader loader)
    {
        var data = ((JSONLoader) loader).Data;
        // Results are parsed from the "guilds" object into GuildSearchResults, and those parsed
        // values are what gets cached.
        var jsGuilds = data["guilds"];
        Use<IModelParser>().ParseProperty<GuildHouse, Dictionary<string, GuildInfo>>(Use<IDataCenter>().Guild.GuildHouse,
                                                                p => p.GuildSearchResults, jsGuilds);
		Use<IInfoLoadingService>().StoreGuildsInCache(Use<IDataCenter>().Guild.GuildHouse.GuildSearchResults.Values);
        Use<IModelParser>().SetProperty(Use<IDataCenter>().Guild.GuildHouse, h => h.GuildSearchFinished, true);
    }

    private void GuildsTopRecieved(RequestLoader loader)
    {
        var data = ((JSONLoader) loader).Data;
        var jsTop = data["top"]["level"];
        // Top ids come from top.level, and a null result becomes an empty array. Each id is looked
        // up in the parsed guilds, and ToDictionary throws on a duplicate id.
        var topIds = Utils.JsonUtils.Deserialize<string[]>(jsTop) ?? new string [0];
        var guilds = Use<IServiceExecutor>().ParseGuilds(data);
        Use<IModelParser>().FillDictionary(Use<IDataCenter>().Guild,
                                                p => p.GuildsGlobalTop,
                                                topIds.ToDictionary(v => v, v => guilds[v]));
		Use<IInfoLoadingService>().StoreGuildsInCache(guilds.Values);
        Use<IModelParser>().SetProperty(Use<IDataCenter>().Guild,
                                        g => g.IsGlobalTopReady, true);
    }

    private void CreateJsonRequest(string requestName, string url, IRequestParams requestParams,
                                   System.Action<RequestLoader> onSuccess, System.Action<RequestLoader> onError)
    {
		// All request parameters go as one form field named "params" that holds their JSON; null
		// parameters are passed to the serializer as they are.
		var mapParams = new Dictionary<string, string>();
        mapParams["params"] = JsonUtils.Serialize(requestParams);
		// Config maps the route to a full URL.
		var req = new JsonGameRequest(Use<IConfig>().GetRouteURL(url), mapParams,Container);
        var webReq = req.ToWebRequest();
        var jsonLoader = new JSONLoader(Use<IConfig>().Factory);
        jsonLoader.OnComplete += onSuccess;
        jsonLoader.OnError += onError;
        // The request name labels the load.
        jsonLoader.Load(webReq, requestName);
    }
}
