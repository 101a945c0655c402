/*
 * Moves a movable object with an action callback; isHatch defaults to false.
 */
using System;

public interface IMoveDragonService : IViewService, IServiceBase
{
	void Move(IMovableObject dragon, Action action, bool isHatch = false);
}
