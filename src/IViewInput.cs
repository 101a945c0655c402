/*
 * Exposes the view input handlers for click, drag and everything but drag, plus the input
 * listener.
 */
using UnityEngine;

public interface IViewInput : IViewService, IServiceBase
{
    GameInput.ClickViewInputHandler ClickHandler { get;}
    GameInput.DragViewInputHandler DragHandler { get; }
    GameInput.ExceptDragViewInputHandler ExceptDragHanler { get; }
    GameInput.IInputListener Listener { get; }

}
