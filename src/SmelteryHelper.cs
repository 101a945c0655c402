using System.Linq;

/// <summary>
/// Smeltery checks for the armory dialogs.
/// </summary>
public static class SmelteryHelper
{
	/// <summary>
	/// When the player has no smeltery on the map, tells them so, offers the market's buildings
	/// and returns true; otherwise returns false.
	/// </summary>
	public static bool HelpUserHasNoSmeltery()
	{
		if (Locator.GlobalModel.ModelsPool.GetObjects<SmelteryMapObjectModel>().Any())
		{
			return false;
		}
		var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		dialog.InitYesNo(Locale.Get("no_smeltery_title"), Locale.Get("no_smeltery_text"), Locale.Get("go_to"), Locale.Get("close"));
		dialog.OnConfirm += _answer => GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(MarketCategories.Buildings, MarketCategoriesFilters.All);
		return true;
	}
}
