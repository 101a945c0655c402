/*
 * Supplies the Android Unity Ads backend to the shared AdService base by returning a new
 * UnityAdsServiceAndroid from InitService.
 */
using Assets.SpaceAds.UnityAds;


public class AdServiceAndroid : AdService
{
	public AdServiceAndroid() {}
	public AdServiceAndroid(IServiceContainer container) : base(container) { }

	protected override IUnityAdsService InitService()
	{
		var service = new UnityAdsServiceAndroid();
		return service;
	}

}
