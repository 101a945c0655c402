/*
 * Central configuration service covering build and platform info, server base and route URLs,
 * timeouts, feature flags for ads, logging and guilds, and authorization data. Initialize takes
 * the config as an AJSValue, and GetRouteURL takes a route string and returns a string. Only six
 * members are settable: ErrorGeneratorProbability, IsAdmin, LocalJSVersion, PaymentInProgress and
 * the two first-interaction flags. All others are read-only.
 */
using System.Collections.Generic;

public interface IConfig : IViewService, IServiceBase, IModelService
{
    bool LogErrorsInChat { get; }

    bool PluginsDebugLogging { get; }

    bool TestMode { get; }

    Garsatia.Core.Config.ResourceLoaderType ResLoader { get; }

    string CurrentConnection { get; }

    Garsatia.Core.Config.BuildType BuildTypeId { get; }

    string CommitHash { get; }

    string BuildId { get; }

    IFactory Factory { get; }

    Dictionary<string, string> AdjustKeys { get; }

    /// <summary>
    /// Session and key arrive together through this method, since the interface declares no setters
    /// for them.
    /// </summary>
    void SetAuthorizationInfo(string _session, string _key);

    string UserHybridId { get; }

    Guilds.Models.UserId UserId { get; }

    string AuthKey { get; }

    bool IsIntVersion { get; }

    bool IsIos { get; }

    string BuildNumber { get; }

    int RequestTimeout { get; }

    int BundleRequestTimeout { get; }

    bool ReloadOnError { get; }

    Garsatia.Core.Config.CrashOnStartType CrashOnStart { get; }

    string AppName { get; }

    string LoadingVerticaKey { get; }

    string BaseURL { get; }

    /// <summary>
    /// Typed as int rather than the FileLogLevel enum of the same name, so converting between them
    /// needs an explicit cast.
    /// </summary>
    int FileLogLevel { get; }

    int ErrorGeneratorProbability { get; set; }

    bool IsAdmin { get; set; }

    string SERVER_STATUS_API_URL { get; }

    string PaymentRoute { get; }

    string PlayerInfoRoute { get; }

    string LeaderboardRoute { get; }

    string HybridUsersRoute { get; }

    string AuthRoute { get; }

    string LinkRoute { get; }

    string GroupRoute { get; }

    string InitRoute { get; }

    string BatchRoute { get; }

    string SwitchRoute { get; }

    string TokenRoute { get; }

    string OfferRewardRoute { get; }

    string FightingTournamentTopRoute { get; }

    string AdRewardRoute { get; }

    int LocalJSVersion { get; set; }

    bool ShowResetAchievementsButton { get; }

    bool ReloadBundles { get; }

    Garsatia.Core.Config.MemoryProfileType ProfileType { get; }

    bool SendBatchOnStart { get; }

    bool EnableFakeBattle { get; }

    Garsatia.Core.Config.TestLogMessageType GenerateLogMessage { get; }

    Version BuildVersion { get; }

    bool UseLocalShaders { get; }

    bool PaymentInProgress { get; set; }

    string AppURL { get; }

    string CdnURL { get; }

    string UpdateURL { get; }

    string ManifestURL { get; }

    string ClientType { get; }

    Network.WebRequestBridge.WebRequests CurrentWebClient { get; }

    bool FightSpeedupEnabled { get; }

    int BatchSize { get; }

    int BatchDelay { get; }

    string VerticaKey { get; }

    bool EnableVertica { get; }

    string GetLanguageShortcut();

    void Initialize(AJSValue config);

    string GetRouteURL(string route);

    /// <summary>
    /// Checks one halt name per call and answers with a bool.
    /// </summary>
    bool IsHaltDisabled(string _halt);

    bool FirstInteractionRequired { get; set; }

    bool FirstInteractionSended { get; set; }

    Garsatia.Core.Config.RunPlatform PlatformId { get; }

    bool NewUserShowArmorDefaultState { get; }

    string OfferKey { get; }

    string OfferSocialPlatform { get; }

    string OffersUrl { get; }

    bool LoginTimeOutCheck { get; }

    int LoginTimeOut { get; }

    bool AdsEnergyEnabled { get; }

    bool AdsFreeEnabled { get; }

    bool AdsRealEnabled { get; }

    string AdsAppId { get; }

    string FindGuildURL { get; }

    string GuildsTopUrl { get; }

    string GetGuildInfoURL { get; }

    Garsatia.Core.Config.JsonConfig.GuildChat GuildChat { get; }

    bool TaxHack { get; }

    bool IsDebug { get; }

    bool MsaAuthenticationEnabled { get; }

    string FacebookAppLink { get; }
}
