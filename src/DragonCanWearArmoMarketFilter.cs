/*
 * A filter that blocks nothing: it returns DisableCode.No for every definition.
 */
using Assets.Scripts.Gui.Screen.Market;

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
