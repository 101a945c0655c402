/*
 * Map view of a decoration that opens the decor screen once initialized, and opens it on its own
 * whenever view effects are created while the model is in state 0.
 */
using UnityEngine;

public class DecorMapObjectView : MapObjectView<MapObjectModel>
{
	public DecorMapObjectView(MapObjectModel model, IServiceContainer container)
		: base(model, container)
	{}

	public override void ShowScreen()
	{
		if (!Initialized)
			return;

		Use<IGuiManager>()
			.ShowScreen<ScreenDecorMediator>()
			.Init(this);
	}

	protected override void StateIdChangedHandler(ObjectModelEvent _event)
	{
		base.StateIdChangedHandler(_event);
	}

	protected override void CreateGameViewEffects()
	{
		base.CreateGameViewEffects();

		if (Model.StateId == 0)
		{
			ShowScreen();
		}
	}
}
