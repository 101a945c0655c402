/*
 * Supplies the iOS Unity Ads backend by returning a new UnityAdsServiceIos from InitService.
 */
using Assets.SpaceAds.UnityAds;


public class AdServiceIos : AdService
{
	public AdServiceIos() {}
	public AdServiceIos (IServiceContainer container) : base (container) { }

	protected override IUnityAdsService InitService()
	{
		var service = new UnityAdsServiceIos();
		return service;
}

}
