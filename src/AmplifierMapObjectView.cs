/// <summary>
/// Opens the amplifier screen for this map object once initialized, passing the view itself to the
/// mediator's Init.
/// </summary>
public class AmplifierMapObjectView : MapObjectView<AmplifierMapObjectModel>
{
	public AmplifierMapObjectView(AmplifierMapObjectModel model,
		IServiceContainer container) : base(model, container)
	{}

	public override void ShowScreen()
	{
		if (!Initialized)
			return;

		Use<IGuiManager>()
			.ShowScreen<ScreenAmplifierMediator>()
			.Init(this);
	}
}
