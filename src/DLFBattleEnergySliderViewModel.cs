using UnityEngine;
using System.Linq.Expressions;
///<summary>
/// This class has providing data for any elements that has to be loaded or unloaded
/// in GUI manager
///</summary>
///<lastReview>
/// 30.07.2014
///</lastReview>
public class DLFBattleEnergySliderViewModel : ViewModelBase
{
    #region Private Variables
    private DLFEnergyModel _energyContext;
    /// <summary>
    /// -1 until the constructor reads the current energy.
    /// </summary>
    private int oldEnergyValue = -1;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="container"> It provides access to services e.g< IDataCenter ></param>
    /// <param name="factory"> It creates the View Model when needed with specific parameters </param>
    public DLFBattleEnergySliderViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        _energyContext = Locator.Player.EnergyModel;
        this.Use<IDataCenter>().PlayerModel.EnergyModel.EnergyValueUpdated += OnEnergyUpdated;
        oldEnergyValue = _energyContext.Energy;
    }
    #endregion

    #region [ From ViewModelBase ]
    public int EnergyIncreased { get; set; }

    /// <summary>
    /// Only gains publish; e.g. 12 to 15 publishes 3, while a drop just updates the stored value.
    /// </summary>
    private void OnEnergyUpdated(int newEnergyValue)
    {
        if (oldEnergyValue < newEnergyValue)
        {
            EnergyIncreased = newEnergyValue - oldEnergyValue;
            // Notifies the binding, which the mediator's EnergyIncreased setter turns into the
            // gain animation.
            PropertyChanged(() => EnergyIncreased);
        }
        oldEnergyValue = newEnergyValue;
    }

    protected override void OnDispose()
    {
        this.Use<IDataCenter>().PlayerModel.EnergyModel.EnergyValueUpdated -= OnEnergyUpdated;
        base.OnDispose();
    }
    #endregion
}
