using System;

/// <summary>
/// Ну собственно сам владелец поп-апон
/// </summary>
public interface IPopupOwner : IDisposable, IListNotifier, IPropertyChanged, IActionInvoker, IViewModel
{
    /// <summary>
    /// Popups call this so their owner learns which view model was destroyed.
    /// </summary>
    void NotifyPopupDestroyed(IViewModel viewModel);
}
