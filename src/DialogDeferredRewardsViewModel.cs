/*
 * Server-side actions for the deferred rewards dialog. Using an item sends a "use_deferred_item"
 * action with its id. Placing an egg defers that use to the egg helper's callback. Names come from
 * the name generator.
 */
using System;
using System.Collections.Generic;

public class DialogDeferredRewardsViewModel : ViewModelBase
{
    public DialogDeferredRewardsViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    public void PlaceEgg(int itemId)
    {
        Use<IEggHelper>().PlaceEgg(x => UseItem(itemId), null);
    }

    public void UseItem(int itemId, string itemName = null)
    {
        var args = new Dictionary<string, object>() {{"item_id", itemId}};
        // The name is added only when it is non-empty, so a null or empty name sends just item_id.
        if (!String.IsNullOrEmpty(itemName))
        {
            args.Add("name", itemName);
        }
        Use<ISharedController>().OnAction("use_deferred_item", args, false);        
    }

    public string GenerateName(string dragonTypeId)
    {
        return Use<INameGenerator>().GenerateName(dragonTypeId);
    }
}
