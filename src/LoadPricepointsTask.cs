public class LoadPricepointsTask : ContainerAsyncTask
{
	public LoadPricepointsTask()
	{
	}

	public override void Start()
	{
		base.Start();
		// Finishes only when the pricepoints callback fires.
		Container.Use<ISocialManager>().GetPricepoints(CallComplete);
	}
}
