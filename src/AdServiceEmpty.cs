/*
 * Plugs the stub UnityAdsServiceEmpty into AdService, whose ShowAd reports Finished without
 * showing anything.
 */
using Assets.SpaceAds.UnityAds;


public class AdServiceEmpty : AdService
{
	public AdServiceEmpty(IServiceContainer container) : base (container) { }

	protected override IUnityAdsService InitService()
	{
		var service = new UnityAdsServiceEmpty();
		return service;
}

}
