/*
 * Shows the object under transfer as a pocket. The pocket is empty whenever no transfer is in
 * progress; otherwise GetObject returns the transferred object's definition. Both members ask the
 * transfer service on each call and keep no state.
 */
using System;

namespace Assets.Scripts.GameData.ViewModels
{
    public class PocketViewModel : ViewModelBase, IDisposable
    {
        public PocketViewModel(Container contaner, IViewModelFactory pool) : base(contaner, pool)
        {
            
        }
        
        public bool IsEmpty
        {
            get
            {
                var transfer = Use<IObjectTransferService>();
                return !transfer.TransferInProgress;
            }
        }
        
        public ObjectDefinition GetObject()
        {
            var transfer = Use<IObjectTransferService>();
            

            // This check matches IsEmpty, so GetObject returns null exactly when the pocket
            // reports empty.
            if (transfer.TransferInProgress)
            {
                
                var objectProps = transfer.GetObject();
                return objectProps.DefinitionBase;
            }
            return null;
        }

    }
}
