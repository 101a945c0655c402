/*
 * Holds the full settings tree read from JSON, plus an attribute that lets a property also be
 * filled from a differently named server key. Update is the single merge path. It reads the text
 * both as a JObject and as a typed JsonConfig, then copies a property into this instance only when
 * its own name or its ServerConfigKey name is present. Absent keys keep their earlier values. Each
 * completed Update raises ConfigUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garsatia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Names the server config key that fills the marked property
/// </summary>
public class ServerConfigKeyAttribute : Attribute
{
  public ServerConfigKeyAttribute(string key)
  {
    Key = key;
  }
  public string Key
  {
    get; private set;
  }
}

namespace Garsatia.Core.Config
{
  [Serializable]
  public class JsonConfig
  {
    [Serializable]
    public class BuildNumber
    {
      public string ios { get; set; }
      public string web { get; set; }
      public string wp { get; set; }
      public string android { get; set; }
      public string amazon { get; set; }
    }

    [Serializable]
    public class Routes
    {
      public string player_info { get; set; }
      public string leaderboard { get; set; }
      public string hybrid_users { get; set; }
      public string payment { get; set; }
      public string auth { get; set; }
      public string link { get; set; }
      public string get_group { get; set; }
      public string offer_reward;
      public string set_token { get; set; }
      public string init { get; set; }
      public string batch { get; set; }
      public string @switch { get; set; }
      public string fighting_leaderboard { get; set; }
      public string ad_reward { get; set; }
      public string find_guild { get; set; }
      public string guild_info { get; set; }
      public string guild_top { get; set; }

    }

    /// <summary>
    /// The property name is checked first; "tax_hack" is used only when the JSON has no "taxHack"
    /// key. The same applies to the other attributed properties.
    /// </summary>
    [ServerConfigKeyAttribute("tax_hack")]
    public bool taxHack { get; set; }

    [ServerConfigKeyAttribute("batch_size")]
    public int batchSize { get; set; }

    [ServerConfigKeyAttribute("batch_delay")]
    public int batchDelay { get; set; }

    [ServerConfigKeyAttribute("bundle_request_timeout")]
    public int bundleRequestTimeout { get; set; }

    public string currentConnection { get; set; }
    public BuildType buildType { get; set; }
    public ResourceLoaderType resourceLoader { get; set; }
    public bool logErrorsInChat { get; set; }
    public bool testMode { get; set; }
    public bool pluginsDebugLogging { get; set; }
    public BuildNumber buildNumber { get; set; }


    public int requestTimeout { get; set; }
    public int logLevel { get; set; }
    public int errorGeneratorProbability { get; set; }
    public bool reloadOnError { get; set; }
    public string currentLocaleINT { get; set; }

    public Dictionary<string, string> connections { get; set; }
    public string currentLocale { get; set; }
    public Dictionary<string, Dictionary<string, string>> adjustKeys { get; set; }
    public Dictionary<string, string> verticaKeys { get; set; }

    public bool enableFakeBattle { get; set; }
    public bool reloadBundles { get; set; }
    public bool sendBatchOnStart { get; set; }

    public int webClient { get; set; }
    public bool showResetAchievementsButton { get; set; }
    public CrashOnStartType crashOnStart { get; set; }
    public TestLogMessageType generateLogMessage { get; set; }
    public string baseUrl { get; set; }


    public bool useLocalShaders { get; set; }
    public bool fight_speedup_enabled { get; set; }
    public string stats_key { get; set; }
    public string offer_key { get; set; }
    public string offer_url { get; set; }
    public string halts_disabled { get; set; }

    public Routes app_routes { get; set; }

    public string app_url { get; set; }
    public string assets_url { get; set; }
    public string update_url { get; set; }
    public string manifest_url { get; set; }
    public int mem_profile_type { get; set; }
    public bool stats_disabled { get; set; }
    public bool new_user_show_armor_default_state { get; set; }

    public bool login_timeout_check { get; set; }
    public int gc_login_timeout { get; set; }

    public bool ads_energy_enabled { get; set; }
    public bool ads_real_enabled { get; set; }
    public bool ads_free_enabled { get; set; }
    public Dictionary<BuildType, string> ads_app_ids { get; set; }

    public GuildChat guildChat { get; set; }
    public bool msaAuthenticationEnabled { get; set; }
	public string facebookApplink { get; set; }

    /// <summary>
    /// Starts with an empty handler, so Update can raise the event without a null check even before
    /// anyone subscribes.
    /// </summary>
    public event Action<JsonConfig> ConfigUpdated = (JsonConfig c) => { };

    public JsonConfig()
    {
    }

    /// <summary>
    /// The first Update runs here, so its ConfigUpdated reaches only the empty default handler.
    /// </summary>
    public JsonConfig(string jsonString)
    {
      Update(jsonString);
    }

    public void Update(string jsonString)
    {
      // The text is parsed twice: the JObject shows which keys are present, and the typed object
      // supplies the already converted values.
      var jObject = JsonConvert.DeserializeObject<JObject>(jsonString);
      var c = JsonConvert.DeserializeObject<JsonConfig>(jsonString);

      // Only public instance properties take part, and each one is copied whole. A nested object
      // such as app_routes or connections is replaced, not merged key by key, so an override
      // holding a single route leaves the other routes null.
      PropertyInfo[] pInfos = typeof(JsonConfig).GetProperties(BindingFlags.Instance | BindingFlags.Public);
      foreach (var pInfo in pInfos) 
      {
        string jsonName = pInfo.Name;
        string serverKeyName = string.Empty;
        object[] attrs = pInfo.GetCustomAttributes(typeof(ServerConfigKeyAttribute), false);

        if (attrs.Any())
        {
          serverKeyName = ((ServerConfigKeyAttribute)attrs.First()).Key; //Target name in JSON
        }

        // Presence decides, not value. A key written as JSON null yields a non-null token, so null
        // is copied over the earlier value. Key names are matched case-sensitively.
        if (jObject[jsonName] != null)
        {
          var value = pInfo.GetGetMethod().Invoke(c, null);
          pInfo.SetValue(this, value, null);
        }
        else if (jObject[serverKeyName] != null)
        {
          // The token's text is converted by ParseValue. "batch_size": 50 gives "50" and then int
          // 50; a JSON true gives "True", which bool.Parse accepts.
          string strValue = jObject[serverKeyName].ToString();
          var value = ParseValue(strValue, pInfo.PropertyType);
          pInfo.SetValue(this, value, null);
        }
      }

      ConfigUpdated(this);
    }

    private object ParseValue(string value, Type properytType)
    {
      if (properytType == typeof(string))
      {
        return value;
      }
      else if (properytType == typeof(int))
      {
        // int.Parse throws FormatException for text such as "50.5", and that exception aborts the
        // rest of the merge.
        return int.Parse(value);
      }
      else if (properytType == typeof(float))
      {
        return float.Parse(value);
      }
      else if (properytType == typeof(bool))
      {
        return bool.Parse(value);
      }
      // Any other property type yields null here.
      return null;// not supported type
    }

    [Serializable]
    public class GuildChat
    {
        public GuildChat(){}
        public string host { get; set;}
        public int port { get; set;}
        public string zone { get; set;}
    }
    
  }
}
