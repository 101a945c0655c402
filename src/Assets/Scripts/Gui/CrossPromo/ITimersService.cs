/*
 * View-side timer contract; Subscribe repeats unless once is true, and release works by view
 * model, optionally one action, or by view.
 */
using System;

namespace Assets.Scripts.Gui.CrossPromo
{
    internal interface ITimersService : IViewService, IServiceBase
    {
        void Subscribe(double interval, Action method, bool once = false);
        void TryRelease(IViewModel viewModel, Action method = null);
        void TryRelease(IView view);
    }
}
