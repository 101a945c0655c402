/*
 * Runs the given action when the dragon can go to the current archipelago. Otherwise it shows one
 * of two yes/no dialogs. If the dragon can be placed elsewhere, the dialog offers to open the map
 * in transfer mode. If not, it offers the market's habitats filtered by the dragon's element
 * types.
 */
using System;
using Assets.Scripts.Common;

public class MoveDragonService : ServiceBase, IMoveDragonService
{
    public void Move(IMovableObject dragon, Action action, bool isHatch = false)
    {
        if (!Use<ISharedLogicQuery>().Map.CanTransferToArchipelago(dragon.ItemId, Use<INavigationService>().CurrentArchipelago))
        {
            // Checks whether any archipelago can take the dragon, given the current one.
            if (Use<ISharedLogicQuery>().Map.CanTransferAnywhere(dragon.ItemId, Use<INavigationService>().CurrentArchipelago))
            {
                var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
                dialog.OnConfirm += n =>
                {
                    // All open dialogs are closed before the map opens in transfer mode.
                    Use<IGuiManager>().Dialog.CloseAll(true);
                    Use<IScreenMapServices>().ShowMapInTransferMode(dragon);
                };
                // Cancelling drops the object pending in the transfer service.
                dialog.OnCancel += () => { Use<IObjectTransferService>().ClearObject(); };
                dialog.InitYesNo(Locale.Instance.GetString("dlf_tournament_default_battle_points_label"),
                                 Locale.Instance.GetString("no_place_for_hatch_here"),
                                 "goto_map", "close");


            }
            else
            {
                var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
                dialog.OnConfirm += b =>
                {
                    // This branch requires the dragon to be a DragonObjectModel. When a random
                    // dragon type is set, that type's definition supplies the element types
                    // instead of the dragon's own.
                    var elementTypes = (dragon as DragonObjectModel).RandomDragonTypeId != null
                        ? Container.Use<IDataCenter>()
                                   .Definitions.GetDragonDefinition((dragon as DragonObjectModel).RandomDragonTypeId)
                                   .ElementTypes
                        : dragon.GetDefinition<DragonDefinition>().ElementTypes;

                    GuiManager.I.ShowDialog<DialogMarketMediatorBase>()
                              .Init(MarketCategories.Habitats, MarketCategoriesFilters.ToFilter(elementTypes));
                };
                dialog.InitYesNo(Locale.Instance.GetString("no_place_title"),
                                               Locale.Instance.GetString("no_place"),
                                               "market_label", "close");
            }
        }
        else if (action != null)
        {
            action();
        }
    }
}
