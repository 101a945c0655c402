/*
 * Holds values that change while the app runs or come from build resources. These include auth
 * info set after login, admin and payment flags, the JS version, the commit hash and build id read
 * from text resources, a factory object, and the selected web request backend. The constructor
 * subscribes to JsonConfig.ConfigUpdated. On each update, the webClient number is converted to a
 * WebRequests value, and the request factory is reinitialised only when that value changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garsatia.Core.Config
{
  /// <summary>
  /// Contains configuration data that could be changed during application run time
  /// </summary>
  public class RuntimeConfig
  {
    private const string CommitHashFileName = "CommitHash";
    private const string BuildIdFilePath = "BuildId";
    private Network.WebRequestBridge.WebRequests _currentWebClient;
    /// <summary>
    /// Build types absent here, including plain iOS and iOS_INT, get "default" from GetClientType.
    /// </summary>
    private readonly Dictionary<BuildType, string> _clientTypeMap = new Dictionary<BuildType, string>()
    {
          {BuildType.iOSHD, "hd"}
        , {BuildType.iOS_INT_HD, "hd"}

        , {BuildType.Android, "google"}
        , {BuildType.Android_INT, "google"}

        , {BuildType.Web, "web"}

        , {BuildType.Amazon, "amazon"}
        , {BuildType.Wp, "wp"}
        , {BuildType.Wp_INT, "wp"}
    };

    public RuntimeConfig(JsonConfig jsonConfig)
    {
      // subscribe to config update
      jsonConfig.ConfigUpdated += OnConfigUpdated;

      ParseCommitHash();
      ParseBuildId();

      CreateFactory();
    }

    public IFactory Factory
    {
      get;
      private set;
    }

    public int LocalJSVersion { get; set; }
    public bool PaymentInProgress { get; set; }
    public Network.WebRequestBridge.WebRequests CurrentWebClient { get { return _currentWebClient; } }
    public string CommitHash { get; private set; }
    public string BuildId { get; private set; }
    public bool IsAdmin { get; set; }
    public string UserHybridId { get; private set; }
    public string AuthKey { get; private set; }

    public string GetClientType(BuildType buildTypeId)
    {
      string defaultType = "default";
      if (_clientTypeMap.ContainsKey(buildTypeId))
      {
        return _clientTypeMap[buildTypeId];
      }
      return defaultType;
    }

    public void SetAuthorizationInfo(string session, string key)
    {
      UserHybridId = session;
      AuthKey = key;
    }

    private void InitWebClientType(int webClientType)
    {
      var webClient = WebRequestOptionConverter(webClientType);
      // Repeated updates with the same webClient skip Reinit. The field starts at the enum's zero
      // value, so an update resolving to that value never calls Reinit.
      if (_currentWebClient != webClient) {
        _currentWebClient = webClient;
        Network.WebRequestBridge.BaseRequestFactory.Reinit(_currentWebClient);
      }
    }

    private void ParseCommitHash()
    {
      var result = Resources.Load(CommitHashFileName) as TextAsset;

      // A missing resource gives "Unknown", whereas ParseBuildId uses null in the same case.
      CommitHash = result != null ? result.text : "Unknown";
    }

    private void ParseBuildId()
    {
      var result = Resources.Load(BuildIdFilePath) as TextAsset;

      BuildId = result != null ? result.text : null;
    }

    private void CreateFactory() {
      Factory = new HaxeFactory();
    }

    private Network.WebRequestBridge.WebRequests WebRequestOptionConverter(int option)
    {
      try
      {
        Network.WebRequestBridge.WebRequests result = (Network.WebRequestBridge.WebRequests)option;
        // Numbers that match no WebRequests member fall back to Unity; for example, 99 does unless
        // the enum defines 99.
        if (!Enum.IsDefined(typeof(Network.WebRequestBridge.WebRequests), result))
          result = Network.WebRequestBridge.WebRequests.Unity;
        return result;
      }
      catch
      {
        return Network.WebRequestBridge.WebRequests.Unity;
      }
    }

    private void OnConfigUpdated(JsonConfig updatedConfig)
    {
      InitWebClientType(updatedConfig.webClient);
    }
  }
}
