/*
 * Static helper showing a yes/no dialog when the player lacks an item of a market category;
 * confirming opens the market in that category, filtered by the given elements.
 */
using System.Collections.Generic;

public class DialogYesNoBuyAbsentItem
{
    /// <summary>
    /// Maps a market category to its title and text locale keys; only dragons are listed, so other
    /// categories throw KeyNotFoundException in Init.
    /// </summary>
    public static Dictionary<string, Pair<string, string>> strings = new Dictionary<string, Pair<string, string>>
    {
        {MarketCategories.Dragons, new Pair<string, string>("no_such_dragon_title", "no_such_dragon_text")},
    };

    public static void Init(string _markerCategory, int _armorElements, IMarketFilter filter = null)
    {
        var showDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        showDialog.InitYesNo(Locale.Get(strings[_markerCategory].Key),
                              Locale.Get(strings[_markerCategory].Data),
                              Locale.Get("go_to"),
                              Locale.Get("close"));
        showDialog.OnConfirm += (_answer) => GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(_markerCategory, MarketCategoriesFilters.ToFilter(_armorElements), filter: filter);
    }
}
