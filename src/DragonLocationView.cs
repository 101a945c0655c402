/*
 * Base view for dragon locations that, after initialization and once instantiated, recreates a
 * view for each dragon currently at the location and passes it to the subclass through SetDragon.
 * On destroy, a fake location recreates its dragons' views with the fake flag off.
 */
using UnityEngine;
using Tools;

public abstract class DragonLocationView<T> : MapObjectView<T>, IDragonLocationView where T : DragonLocationModel
{
	protected DragonLocationView(MapObjectModel model, IServiceContainer container)
		: base(model, container)
	{
	}

	protected override void InitDone()
	{
		base.InitDone();
		RestoreDragons();
	}

	public virtual void RestoreDragons()
	{
		WhenInstantiated(() =>
		{
			foreach (var dragon in Model.ActiveDragons)
			{
				var view = Use<IGameObjectsMediator>().RecreateView(dragon, Model.IsFake) as DragonObjectView;
				if (view != null && view.Initialized)
				{
					SetDragon(view);
				}
			}
		});
	}

	public abstract void SetDragon(DragonObjectView dragon);

	public override void Destroy()
	{
		if (Model.IsFake)
		{
			foreach (var dragon in Model.ActiveDragons)
			{
				Use<IGameObjectsMediator>().RecreateView(dragon, false);
			}
		}
		else
		{
			Model.ActiveDragons.Clear();
		}
		base.Destroy();
	}
}
