/*
 * Dialog view model for choosing a dragon; it adds nothing beyond the base constructor.
 */
using System;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogDragonSelectionViewModel : ViewModelBase, IDisposable
    {
        public DialogDragonSelectionViewModel(Container container, IViewModelFactory factory)
            : base(container, factory)
        {
        }
    }
}
