/*
 * Does the same job as the energy panel, but for market ads whose reward type is RealBalance,
 * gated by the real-ads config flag and the tutorial state.
 */
using System.Collections.Generic;
using System.Linq;
using Garsatia.Gui;
using UnityEngine;
using Assets.Scripts.GameData.Definitions;
using CommonDefinition = Assets.Scripts.GameData.Definitions.CommonDefinition;

public class FreeRealPanelViewModel : FreeResourcePanelViewModel
{

    public FreeRealPanelViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    public override bool Visible
    {
        get { 
            return Use<IConfig>().AdsRealEnabled && !ShouldBeHidden && AvailableInMarket.Any(); }
    }

    IEnumerable<AdModel> AvailableInMarket { get { return Use<IDataCenter>().UnityAds.MarketAds.Where(p=>p.AdDefinition.RewardType == CommonDefinition.AdRewardType.RealBalance);} }

    public override double TimeToWait
    {
        get
        {
            if (!Visible)
                return 0;

            // Reached only when Visible has confirmed at least one matching ad, so Min has input.
            return AvailableInMarket.Min(p => p.TimeToWait);
        } 
    }
}
