/*
 * Executes custom services by id, returning the AServiceCall, and processes unused-service data.
 * It can block or unblock individual services and parse guild responses. Results arrive through
 * events for player info, guild info, leaderboards, tournament top, hybrid ids and league.
 */
using System;
using System.Collections.Generic;
using Guilds.Models;
using Guilds.Models.Services;

public interface IServiceExecutor : IResettable, IServiceBase
{
    event Action<Dictionary<string, UserInfo>> OnPlayerInfoReceived;
    event Action<ServiceExecutor.GuildInfoResponse> OnGuildInfoReceived;
    event Action<AJSValue> OnLeaderboardsReceived;
    event Action<AJSValue> OnTournamentTopReceived;
    event Action<ServiceExecutor.GetHybridUsersResponse> OnHybridIdReceived;
    event Action OnLeagueReceived;

    CacheStorage1<GuildInfo> GuildInfosCache { get; }

    AServiceCall Execute(CustomService serviceId, object _params);

    void ProcessUnusedServices(IEnumerable<UnusedServiceData> unusedServices);

    void BlockService(CustomService service);

    void UnblockService(CustomService service);
    
    ServiceExecutor.GuildInfoResponse ParseGuildInfoResponse(AJSValue serverResponse);

    Dictionary<string, GuildInfo> ParseGuilds(AJSValue serverResponse);
}
