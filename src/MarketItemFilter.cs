/*
 * Passes only definitions whose TypeId equals the given id; all others get DisableCode.Lvel.
 */
using UnityEngine;

public class MarketItemFilter : IMarketFilter
{
    private readonly string typeId;

    public MarketItemFilter(string typeId)
    {
        this.typeId = typeId;
    }

    public DisableCode Filter(BaseDefinition definition)
    {
        return definition.TypeId == typeId ? DisableCode.No : DisableCode.Lvel;
    }
}
