using Assets.Scripts.Gui.Screen.Market;
using Assets.Scripts.UI.Tabs.ChildTabs.Items.List.MarketItems;
using Assets.Scripts.UI.Tabs.DragonManagment;

/// <summary>
/// Never excludes anything: every definition gets DisableCode.No.
/// </summary>
public class DragonCanWearArmoMarketFilter : IMarketFilter
{
    public DragonCanWearArmoMarketFilter()
    {
    }

    public DisableCode Filter(BaseDefinition definition)
    {
        return DisableCode.No;
    }
}
