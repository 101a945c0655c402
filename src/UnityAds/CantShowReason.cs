/*
 * Reasons an ad cannot be shown, with None as 0, returned by the IUnityAdsService checks.
 */
namespace UnityAds
{
	public enum CantShowReason
	{
		None							= 0,
		AlreadyShowing					= 1,
		AdsNotReady						= 2,
		AdsNotSupportedOnThisPlatform	= 3,
		AdsNotInitialized				= 4,
		NotAvailableOnThisBuild			= 5,
		SharedLogicCheckFailed			= 6,
		DisabledThroughConfig			= 7,
		TimedOut						= 8,
	}
}
