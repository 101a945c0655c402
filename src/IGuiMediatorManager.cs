/*
 * Exposes the current view and raises events carrying the manager and the view when mediators open
 * or close.
 */
using System;

public interface IGuiMediatorManager
{
	event Action<IGuiMediatorManager, ViewBase> OnOpenGuiMediator;

	event Action<IGuiMediatorManager, ViewBase> OnCloseGuiMediator;

	ViewBase Current { get; }
}
