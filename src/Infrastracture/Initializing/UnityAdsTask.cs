namespace Assets.Scripts.Infrastracture.Initializing
{
	/// <summary>
	/// Creates the ad services at the end of a scene's loading, so ad buttons find them ready.
	/// </summary>
	public class UnityAdsTask : ContainerTask
	{
		public UnityAdsTask()
		{
		}

		public override void Start()
		{
			base.Start();
			Container.Use<global::UnityAds.IUnityAdsService>();
			Container.Use<IAdService>();
		}
	}
}
