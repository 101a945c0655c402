/*
 * The free-energy panel is visible only when energy ads are enabled, no tutorial is running and at
 * least one energy ad exists. The wait time is the shortest wait among those ads. Energy value
 * updates raise changes for both the text and the visibility.
 */
using System.Linq;
using Garsatia.Gui;
using UnityEngine;

public class FreeEnergyPanelViewModel : FreeResourcePanelViewModel
{
    public FreeEnergyPanelViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
        EnergyModel.EnergyValueUpdated += OnEnergyUpdate;

    }

    DLFEnergyModel EnergyModel { get { return Use<IDataCenter>().PlayerModel.EnergyModel; } }
  
    public override bool Visible
    {
        get
        {
            return Use<IConfig>().AdsEnergyEnabled && !ShouldBeHidden && Use<IDataCenter>().UnityAds.EnergyAds.Any();
        }
    }

    public override double TimeToWait
    {
        get
        {
            // The visibility check guards Min, which throws on an empty sequence.
            if (!Visible)
                return 0;
            
            return Use<IDataCenter>().UnityAds.EnergyAds.Min(p => p.TimeToWait);
        }
    }

   
    void OnEnergyUpdate(int value)
    {
        PropertyChanged(() => TimeToWaitText);
        PropertyChanged(() => Visible);
    }

    protected override void OnDispose()
    {
        EnergyModel.EnergyValueUpdated -= OnEnergyUpdate;
        base.OnDispose();
    }
}
