public class LoadCurrencyTask : ContainerAsyncTask
{
	public LoadCurrencyTask()
	{
	}

	public override void Start()
	{
		base.Start();
		// Finishes only when the currency callback fires.
		Container.Use<ISocialManager>().LoadCurrency(CallComplete);
	}
}
