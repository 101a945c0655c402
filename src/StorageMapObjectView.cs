/*
 * Opens the dragon storage screen bound to this view, but only after the view has been
 * initialized.
 */
using UnityEngine;

public class StorageMapObjectView : MapObjectView<StorageMapObjectModel>
{
    public StorageMapObjectView(StorageMapObjectModel model, IServiceContainer container) : base(model, container)
    {
    }

    public override void ShowScreen()
    {
        if (!Initialized)
        {
            return;
        }

        Use<IGuiManager>().ShowScreen<ScreenDragonStorageMediator>(false).Init(this);
    }
}
