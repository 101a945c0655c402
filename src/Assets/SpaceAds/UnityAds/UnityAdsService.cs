using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.SpaceAds.UnityAds
{
	class UnityAdsService : IUnityAdsService
	{
		public event Action<string, ShowResult> OnResult;
		/// <summary>
		/// Set by subclasses before base Init; Init refuses to initialize while it is null or
		/// empty.
		/// </summary>
		protected string _gameID;
		private bool _enableTestMode = true;

		public UnityAdsService() {}

		public virtual void Init(bool enableTestMode,
				Advertisement.DebugLevel logLevel = Advertisement.DebugLevel.Error)
		{
			_enableTestMode = enableTestMode;
			if (!IsSupported)
			{
				Debug.LogError("Platform is not supported");
			}
			if (IsInitialized)
			{
				Debug.LogWarning("Unity Ads is already initialized.");
			}
			else if (string.IsNullOrEmpty(_gameID))
			{
				Debug.LogError("The game ID value is not set. A valid game ID is required to initialize Unity Ads.");
			}
			else
			{
				Advertisement.debugLevel = logLevel;

				// Test mode needs both flags: for example, enableTestMode true in a release build
				// gives testMode false and logs this warning.
				if (_enableTestMode && !Debug.isDebugBuild)
				{
					Debug.LogWarning("Development Build must be enabled in Build Settings to enable " +
							"test mode for Unity Ads.");
				}

				var testMode = Debug.isDebugBuild && _enableTestMode;
				Debug.Log(string.Format("Initializing Unity Ads for game ID {0} with test mode {1}...", _gameID,
						testMode ? "enabled" : "disabled"));

				Advertisement.Initialize(_gameID, testMode);
			}
		}

		public bool IsShowing
		{
			get { return Advertisement.isShowing; }
		}

		public bool IsSupported
		{
			get { return Advertisement.isSupported; }
		}

		public bool IsInitialized
		{
			get { return Advertisement.isInitialized; }
		}

		public bool IsReady()
		{
			return Advertisement.IsReady();
		}

		public bool IsReady(string zoneID)
		{
			// Map "empty string" to null to simplify the logic below.
			if (string.IsNullOrEmpty(zoneID)) zoneID = null;

			return Advertisement.IsReady(zoneID);
		}

		public void ShowAd()
		{
			// A null zone selects the default placement, the name used in the warning below.
			ShowAd(null);
		}

		public void ShowAd(string zoneID)
		{
			// Map "empty string" to null to simplify the logic below.
			if (string.IsNullOrEmpty(zoneID)) zoneID = null;

			if (Advertisement.IsReady(zoneID))
			{
				Debug.Log("Showing ad now for zone : " + zoneID);
				// The lambda captures zoneID, so the asynchronous result can report which zone it
				// belongs to.
				var options = new ShowOptions { resultCallback = result => HandleShowResult(result, zoneID) };
				Advertisement.Show(zoneID, options);
			}
			else
			{
				// A zone that is not ready only logs this; OnResult is not raised.
				Debug.LogWarning(string.Format("Unable to show ad. The ad placement zone {0} is not ready.",
						object.ReferenceEquals(zoneID, null) ? "default" : zoneID));
			}
		}

		void HandleShowResult(ShowResult result, string zoneId)
		{
			switch (result)
			{
				case ShowResult.Finished:
					Debug.Log("The ad was successfully shown.");
					break;
				case ShowResult.Skipped:
					Debug.LogWarning("The ad was skipped before reaching the end.");
					break;
				case ShowResult.Failed:
					Debug.LogError("The ad failed to be shown.");
					break;
			}
			// OnResult is raised only when there are subscribers, so a show with no listeners does
			// not throw.
			if (!object.ReferenceEquals(OnResult, null))
			{
				Debug.Log("-------- " + !object.ReferenceEquals(OnResult, null));
				OnResult(zoneId, result);
			}
		}
	}

	/// <summary>
	/// Stub for unsupported platforms: it reports supported, initialized and ready, and ShowAd
	/// raises Finished at once, so callers act as if every ad completed.
	/// </summary>
	public class UnityAdsServiceEmpty : IUnityAdsService
	{
		public event Action<string, ShowResult> OnResult;

		public string GetRes
		{
			get { return "---"; }
		}

		public void Init(bool enableTestMode, Advertisement.DebugLevel logLevel = Advertisement.DebugLevel.Error)
		{
			Debug.Log("Unity Ads. Not supported platform");
		}

		public bool IsShowing
		{
			get { return false; }
		}

		public bool IsSupported
		{
			get { return true; }
		}

		public bool IsInitialized
		{
			get { return true; }
		}

		public bool IsReady()
		{
			return true;
		}

		public bool IsReady(string zoneID)
		{
			return IsReady();
		}

		public void ShowAd()
		{
			// Uses the literal "default" as the zone id, where the real service passes null.
			ShowAd("default");
		}

		public void ShowAd(string zoneID)
		{
			if (!object.ReferenceEquals(OnResult, null))
			{
				OnResult(zoneID, ShowResult.Finished);
			}
		}
	}
}
