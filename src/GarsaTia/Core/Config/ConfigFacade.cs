/*
 * Exposes app configuration through one object. Most properties read straight from a JsonConfig
 * built from local files at construction. Runtime values such as auth info, the admin flag, the
 * web client, the commit hash and the build id go through a RuntimeConfig that listens to that
 * same JsonConfig. Initialize merges server-sent JSON into the JsonConfig, so later reads see the
 * server's values and RuntimeConfig reacts through the update event. Many properties derive their
 * answer from BuildTypeId: platform, international flag, client type, ad and Adjust keys, and the
 * language code.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Debug = System.Diagnostics.Debug;

namespace Garsatia.Core.Config
{
  public class ConfigFacade : ServiceBase, IConfig, IViewService, IGuiDrawer, IServiceBase, IModelService
  {
    private JsonConfig _jsonConfig;
    private RuntimeConfig _runtimeConfig;

    /// <summary>
    /// The local files are fully merged before RuntimeConfig subscribes to ConfigUpdated, so those
    /// loads never reach its handler. The web client is therefore first chosen by a later Update,
    /// such as the one Initialize performs.
    /// </summary>
    public ConfigFacade()
    {
      _jsonConfig = new LocalConfigProvider().CreateFromLocalFiles();
      _runtimeConfig = new RuntimeConfig(_jsonConfig);
    }

    public override void OnContainerSet()
    {
      base.OnContainerSet();

      // Registers this object with the IMGUI drawing service; OnGui below is the IGuiDrawer method
      // that registration is for.
      Use<IIMGuiDrawingService>().Subscribe(this);
    }

    #region JSON config

    public bool TestMode
    {
      get
      {
        return _jsonConfig.testMode;
      }
    }

    public bool PluginsDebugLogging
    {
      get
      {
        return _jsonConfig.pluginsDebugLogging;
      }
    }

    public bool LogErrorsInChat
    {
      get
      {
        return _jsonConfig.logErrorsInChat;
      }
    }

    public ResourceLoaderType ResLoader
    {
      get
      {
        return _jsonConfig.resourceLoader;
      }
    }

    public string CurrentConnection
    {
      get
      {
        return _jsonConfig.currentConnection;
      }
    }

    public BuildType BuildTypeId
    {
      get
      {
        return _jsonConfig.buildType;
      }
    }

    public int RequestTimeout
    {
      get
      {
        return _jsonConfig.requestTimeout;
      }
    }

    public int BundleRequestTimeout
    {
      get
      {
        return _jsonConfig.bundleRequestTimeout;
      }
    }

    public int BatchSize
    {
      get
      {
        return _jsonConfig.batchSize;
      }
    }

    public int BatchDelay
    {
      get
      {
        return _jsonConfig.batchDelay;
      }
    }

    public bool ReloadOnError
    {
      get
      {
        return _jsonConfig.reloadOnError;
      }
    }

    public CrashOnStartType CrashOnStart
    {
      get
      {
        return _jsonConfig.crashOnStart;
      }
    }

    public string BaseURL
    {
      get
      {
        return _jsonConfig.baseUrl;
      }
    }

    public int FileLogLevel
    {
      get
      {
        return _jsonConfig.logLevel;
      }
    }

    /// <summary>
    /// This is the one JSON-backed value in this region with a setter. It writes into the shared
    /// JsonConfig, so a later Update that carries errorGeneratorProbability overwrites the assigned
    /// value.
    /// </summary>
    public int ErrorGeneratorProbability
    {
      get
      {
        return _jsonConfig.errorGeneratorProbability;
      }
      set
      {
        _jsonConfig.errorGeneratorProbability = value;
      }
    }

    public string SERVER_STATUS_API_URL
    {
      get
      {
        // The connection named by currentConnection is looked up in connections. A name missing
        // from the dictionary throws KeyNotFoundException, and a null name throws
        // ArgumentNullException.
        return _jsonConfig.connections[this.CurrentConnection];
      }
    }

    public string PaymentRoute
    {
      get
      {
        return _jsonConfig.app_routes.payment;
      }
    }

    public string PlayerInfoRoute
    {
      get
      {
        return _jsonConfig.app_routes.player_info;
      }
    }

    public string LeaderboardRoute
    {
      get
      {
        return _jsonConfig.app_routes.leaderboard;
      }
    }

    public string HybridUsersRoute
    {
      get
      {
        return _jsonConfig.app_routes.hybrid_users;
      }
    }

    public string AuthRoute
    {
      get
      {
        return _jsonConfig.app_routes.auth;
      }
    }

    public string LinkRoute
    {
      get
      {
        return _jsonConfig.app_routes.link;
      }
    }

    public string GroupRoute
    {
      get
      {
        return _jsonConfig.app_routes.get_group;
      }
    }

    public string InitRoute
    {
      get
      {
        return _jsonConfig.app_routes.init;
      }
    }

    public string BatchRoute
    {
      get
      {
        return _jsonConfig.app_routes.batch;
      }
    }

    public string SwitchRoute
    {
      get
      {
        return _jsonConfig.app_routes.@switch;
      }
    }

    public string TokenRoute
    {
      get
      {
        return _jsonConfig.app_routes.set_token;
      }
    }

    public string OfferRewardRoute
    {
      get
      {
        return _jsonConfig.app_routes.offer_reward;
      }
    }

    public string FightingTournamentTopRoute
    {
      get
      {
        return _jsonConfig.app_routes.fighting_leaderboard;
      }
    }

    public string AdRewardRoute
    {
      get
      {
        return _jsonConfig.app_routes.ad_reward;
      }
    }

    public bool ShowResetAchievementsButton
    {
      get
      {
        return _jsonConfig.showResetAchievementsButton;
      }
    }

    public bool ReloadBundles
    {
      get
      {
        return _jsonConfig.reloadBundles;
      }
    }

    public bool SendBatchOnStart
    {
      get
      {
        return _jsonConfig.sendBatchOnStart;
      }
    }

    public MemoryProfileType ProfileType
    {
      get
      {
        // The JSON stores a plain int. The cast succeeds even for numbers that match no
        // MemoryProfileType member.
        return (MemoryProfileType)_jsonConfig.mem_profile_type;
      }
    }

    public bool EnableFakeBattle
    {
      get
      {
        return _jsonConfig.enableFakeBattle;
      }
    }

    public TestLogMessageType GenerateLogMessage
    {
      get
      {
        return _jsonConfig.generateLogMessage;
      }
    }

    public bool UseLocalShaders
    {
      get
      {
        return _jsonConfig.useLocalShaders;
      }
    }

    public string AppURL
    {
      get
      {
        return _jsonConfig.app_url;
      }
    }

    public string CdnURL
    {
      get
      {
        return _jsonConfig.assets_url;
      }
    }

    public string UpdateURL
    {
      get
      {
        return _jsonConfig.update_url;
      }
    }

    public string ManifestURL
    {
      get
      {
        return _jsonConfig.manifest_url;
      }
    }

    public bool FightSpeedupEnabled
    {
      get
      {
        return _jsonConfig.fight_speedup_enabled;
      }
    }

    public bool EnableVertica
    {
      get
      {
        // The JSON holds a disable flag, so the value is inverted: a false or absent
        // stats_disabled means enabled.
        return !_jsonConfig.stats_disabled;
      }
    }

    #endregion

    #region Build config

    public string CommitHash
    {
      get
      {
        return _runtimeConfig.CommitHash;
      }
    }

    public string BuildId
    {
      get
      {
        return _runtimeConfig.BuildId;
      }
    }

    public IFactory Factory
    {
      get
      {
        return _runtimeConfig.Factory;
      }
    }
    #endregion

    #region Misc

    //SETTERS and GETTERS
    public string UserHybridId
    {
      get { return _runtimeConfig.UserHybridId; }
    }

    public Guilds.Models.UserId UserId {
      get {
        // Builds a new UserId on every read. The hybrid id it wraps stays null until
        // SetAuthorizationInfo has run.
        return new Guilds.Models.UserId(UserHybridId);
      }
    }

    public string AuthKey
    {
      get { return _runtimeConfig.AuthKey; }
    }



    public bool IsAdmin
    {
      get { return _runtimeConfig.IsAdmin; }
      set { _runtimeConfig.IsAdmin = value; }
    }


    public int LocalJSVersion 
    {
      get { return _runtimeConfig.LocalJSVersion; }
      set { _runtimeConfig.LocalJSVersion = value; }

    }


    public bool PaymentInProgress
    {
      get { return _runtimeConfig.PaymentInProgress; }
      set { _runtimeConfig.PaymentInProgress = value; }

    }


    public string ClientType
    {
        // Looks up the build type in RuntimeConfig's table. For example, Android gives "google",
        // while plain iOS is not in the table and gives "default".
        get {return _runtimeConfig.GetClientType(BuildTypeId);}
    }

   

    public Network.WebRequestBridge.WebRequests CurrentWebClient
    {
      get
      {
        return _runtimeConfig.CurrentWebClient;
      }
    }

    public Version BuildVersion 
    {
      // Version.Parse throws if BuildNumber is null or not in dotted form such as "1.2.3".
      // BuildNumber reads the amazon or android field depending on the build type.
      get { return Version.Parse(this.BuildNumber); }
    }
  
    public string OfferKey 
    {
      get
      {
        // Rebuilds the key by XOR-ing, byte by byte, the UTF-8 bytes of VerticaKey with the
        // Base64-decoded offer_key. The output is as long as the shorter input: a 10-byte
        // VerticaKey with a 16-byte offer_key yields 10 bytes, which are then decoded as UTF-8.
        string str1 = this.VerticaKey;
        byte[] bytes1 = System.Text.Encoding.UTF8.GetBytes(str1);
        // A null VerticaKey makes GetBytes throw, and offer_key must be valid Base64 or
        // FromBase64String throws FormatException.
        byte[] bytes2 = System.Convert.FromBase64String(this._jsonConfig.offer_key);
        int length = System.Math.Min(bytes1.Length, bytes2.Length);
        byte[] bytes3 = new byte[length];
        for (int index = 0; index < length; ++index)
          bytes3[index] = (byte) ((uint) bytes1[index] ^ (uint) bytes2[index]);
        string str2 = System.Text.Encoding.UTF8.GetString(bytes3);
        bytes3.ToString();
        return str2;
      }
    }

    public string OfferSocialPlatform { get { return "android"; } }
    public string OffersUrl { get { return _jsonConfig.offer_url; } }

    public bool LoginTimeOutCheck
    {
      get {return _jsonConfig.login_timeout_check; }
    }

    public int LoginTimeOut
    {
      get { return _jsonConfig.gc_login_timeout; }
    }

    public bool AdsEnergyEnabled
    {
      get { return _jsonConfig.ads_energy_enabled; }
    }

    public bool AdsFreeEnabled
    {
      get { return _jsonConfig.ads_free_enabled; }
    }

    public bool AdsRealEnabled
    {
      get { return _jsonConfig.ads_real_enabled; }
    }

    public string AdsAppId
    {
      get
      {
        string result;
        // A build type with no entry yields null instead of throwing. A null ads_app_ids
        // dictionary would still throw on TryGetValue.
        return (!_jsonConfig.ads_app_ids.TryGetValue(BuildTypeId, out result)) ? null : result;
      }
    }


    public string FindGuildURL 
    {
      get {return _jsonConfig.app_routes.find_guild; }
    }


    public string GuildsTopUrl 
    {
      get {return _jsonConfig.app_routes.guild_top; }
    }


    public string GetGuildInfoURL 
    {
      get {return _jsonConfig.app_routes.guild_info; }
    }


    #region Old build config

    public string VerticaKey
    {
      get
      {
        return GetVerticaKey();
      }
    }

    public string AppName
    {
      get
      {
        // Chooses the name by IsIntVersion; every non-international build type gets the Cyrillic
        // title.
        return IsIntVersion ? "Dragons World" : "Земли Драконов";
      }
    }

    public string LoadingVerticaKey
    {
      get
      {
        // The indexer throws KeyNotFoundException when verticaKeys has no "loading" entry.
        return _jsonConfig.verticaKeys["loading"];
      }
    }

    public Dictionary<string, string> AdjustKeys
    {
      get
      {
        // Keys are enum names as strings, so BuildType.Android is looked up as "Android". The
        // match is case-sensitive, unlike GetVerticaKey, which lowercases the name.
        bool containsKey = _jsonConfig.adjustKeys.ContainsKey(BuildTypeId.ToString());
        return containsKey ? _jsonConfig.adjustKeys[BuildTypeId.ToString()] : null;
      }
    }

    public bool IsIntVersion
    {
      get
      {
        // Amazon and Web count as international too.
        return BuildTypeId == BuildType.Wp_INT
          || BuildTypeId == BuildType.Android_INT
          || BuildTypeId == BuildType.iOS_INT
          || BuildTypeId == BuildType.Amazon
          || BuildTypeId == BuildType.iOS_INT_HD
          || BuildTypeId == BuildType.Web;
      }
    }

    public bool IsIos
    {
      get
      {
        return BuildTypeId == BuildType.iOS
          || BuildTypeId == BuildType.iOSHD
          || BuildTypeId == BuildType.iOS_INT
          || BuildTypeId == BuildType.iOS_INT_HD;
      }
    }

    public RunPlatform PlatformId
    {
      get
      {
        // Checked in order. Any build type not matched by one of these branches falls through to
        // RunPlatform.Develop.
        if (BuildTypeId == BuildType.Wp || BuildTypeId == BuildType.Wp_INT)
        {
          return RunPlatform.Wp;
        }

        if (BuildTypeId == BuildType.Amazon)
        {
          return RunPlatform.Amazon;
        }

        if (BuildTypeId == BuildType.Web)
        {
          return RunPlatform.Web;
        }

        if (BuildTypeId == BuildType.Android || BuildTypeId == BuildType.Android_INT)
        {
          return RunPlatform.Android;
        }

        if (BuildTypeId == BuildType.iOS || BuildTypeId == BuildType.iOSHD
            || BuildTypeId == BuildType.iOS_INT || BuildTypeId == BuildType.iOS_INT_HD)
        {
          return RunPlatform.iOS;
        }

        return RunPlatform.Develop;
      }
    }

    public bool NewUserShowArmorDefaultState
    {
      get
      {
        return _jsonConfig.new_user_show_armor_default_state;
      }
    }

    public string BuildNumber
    {
      get
      {
        // Only Amazon builds use the amazon number. Every other build type, iOS and Web included,
        // reads the android field; the ios, web and wp fields are never read here.
        if (_jsonConfig.buildType == BuildType.Amazon)
        {
          return _jsonConfig.buildNumber.amazon;
        }
        else
        {
          return _jsonConfig.buildNumber.android;
        }
      }
    }

    #endregion

    #endregion

    #region IConfig imp

    public void Initialize(AJSValue serverConfig)
    {
      // The "as" cast yields null for any other AJSValue type, so a non-adapter argument fails
      // with a NullReferenceException on Text.
      var jsonNode = (serverConfig as ServerAndVersionChecker.JSONNodeAdapter).Text;
      // Merges the server JSON over the locally loaded values and raises ConfigUpdated, which
      // makes RuntimeConfig re-check the web client type.
      _jsonConfig.Update(jsonNode);
    }

    public void SetAuthorizationInfo(string session, string key)
    {
      _runtimeConfig.SetAuthorizationInfo(session, key);
    }

    public string GetLanguageShortcut()
    {
      // International builds read currentLocaleINT and all others read currentLocale. A null or
      // empty locale becomes "na".
      if (IsIntVersion)
      {
        return string.IsNullOrEmpty(_jsonConfig.currentLocaleINT) ? "na" : _jsonConfig.currentLocaleINT;
      }
      return string.IsNullOrEmpty(_jsonConfig.currentLocale) ? "na" : _jsonConfig.currentLocale;
    }

    public bool IsHaltDisabled(string _halt)
    {
      // This is a substring search on one string, not a list lookup. With halts_disabled
      // "login,shop", both "shop" and "log" return true. A null or empty halt, or a null
      // halts_disabled, returns false.
      return _jsonConfig.halts_disabled != null && !string.IsNullOrEmpty(_halt) && _jsonConfig.halts_disabled.IndexOf(_halt) >= 0;
    }

    public string GetRouteURL(string route)
    {
      // Plain concatenation with no separator added: app_url "base/" plus route "auth" gives
      // "base/auth", but "base" plus "auth" gives "baseauth".
      return _jsonConfig.app_url + route;
    }

    #endregion

    private string GetVerticaKey()
    {
      // The stats key is resolved once and cached in stats_key, so a stats_key supplied by JSON
      // skips the lookup. The lookup key is the lowercased build type, e.g. Android_INT becomes
      // "android_int". When no entry matches, null is cached and the lookup repeats on the next
      // call. A later Update carrying stats_key replaces the cached value.
      if (_jsonConfig.stats_key == null)
      {
        string key;
        _jsonConfig.verticaKeys.TryGetValue(_jsonConfig.buildType.ToString().ToLower(), out key);
        _jsonConfig.stats_key = key;
      }
      return _jsonConfig.stats_key;
    }

    public bool FirstInteractionRequired { get; set; }
    public bool FirstInteractionSended { get; set; }
    public JsonConfig.GuildChat GuildChat { get { return _jsonConfig.guildChat; } }
    /// <summary>
    /// True in the editor and in development builds, which keeps MsaAuthenticationEnabled false in
    /// both.
    /// </summary>
    public bool IsDebug { get { return UnityEngine.Application.isEditor || UnityEngine.Debug.isDebugBuild; } }
    public bool MsaAuthenticationEnabled { get { return _jsonConfig.msaAuthenticationEnabled && !IsDebug; } }
    public string FacebookAppLink { get { return _jsonConfig.facebookApplink; } }

    #region IGuiDrawer

        public void OnGui() {
             // GUILayout calls are valid only during Unity's OnGUI pass, so this must be reached
             // from there.
             UnityEngine.GUILayout.Label("HybridId:" + UserHybridId);
             UnityEngine.GUILayout.Label("Gui Layout:\n" + DebugLogs.D.GetUi());
        }
        #endregion

    public bool TaxHack
    {
      get { return _jsonConfig.taxHack; }
    }
  }
}
