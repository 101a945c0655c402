/*
 * Android variant of UnityAdsService: Init stores its game ID before calling base.Init, which
 * refuses an empty ID.
 */
using UnityEngine.Advertisements;

namespace Assets.SpaceAds.UnityAds
{
	class UnityAdsServiceAndroid : UnityAdsService
	{
		public UnityAdsServiceAndroid() { }

		public override void Init(bool enableTestMode,
			Advertisement.DebugLevel logLevel = Advertisement.DebugLevel.Error)
		{
			_gameID = "ANDROID_GAME_ID";
			base.Init(enableTestMode, logLevel);
		}
	}
}
