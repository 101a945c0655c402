/*
 * Rebuilds all object views with a completion callback, or rebuilds one view from its model with
 * optional ignoring of visibility.
 */
using System;

public interface IGameObjectsMediator : IServiceBase
{
	void RecreateAll(Action callBack);

	IObjectView RecreateView(IObjectModel model, bool ignoreVisibility = false);
}
