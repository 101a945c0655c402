using System;
using System.Collections.Generic;

/// <summary>
/// The player's battle energy (player.energy, player.max_energy,
/// player.last_energy_update_time). Below the maximum it ticks: the shared logic gives a point
/// once base_energy_regen points' share of energy_regen_duration (minutes) has passed since the
/// last update, so the next tick is due at last update + duration / regen.
/// </summary>
public class DLFEnergyModel : AContextEventHandler, ITickableParameter
{
    private const string ENERGY_PARAMETER = "energy";

    public event Action<int> EnergyValueUpdated;
    public event Action<ITickable> OnTimeChanged;
    public event Action<ITickable> OnTickableStateStarted;

    public DLFEnergyModel(IServiceContainer container) : base(container)
    {
    }

    public int Energy { get; private set; }
    public int MaxEnergy { get; private set; }
    public double LastEnergyUpdateTime { get; private set; }

    /// <summary>
    /// Milliseconds for one point to come back.
    /// </summary>
    private double PartRegenerationTime
    {
        get
        {
            DLFCommonDefinition common = Locator.Def.DLFCommonDefinition;
            return common.EnergyRegenDuration * 60d * 1000d / Math.Max(1, common.BaseEnergyRegen);
        }
    }

    /// <summary>
    /// Milliseconds until the next point; negative once it is due and not yet given.
    /// </summary>
    public double TimeLeftForPartRegeneration
    {
        get { return ExpiresDate - TimeProvider.Instance.GetTime(); }
    }

    public int EnergyLeftToRecover
    {
        get { return Math.Max(0, MaxEnergy - Energy); }
    }

    /// <summary>
    /// Real currency for a full refill: dlf_common.energy_recovery_cost at the missing amount.
    /// </summary>
    public int EnergyRecoveryCost
    {
        get
        {
            List<int> costs = Locator.Def.DLFCommonDefinition.EnergyRecoveryCost;
            int missing = EnergyLeftToRecover;
            return costs != null && missing < costs.Count ? costs[missing] : 0;
        }
    }

    public void HandleContext(AJSValue value, string key)
    {
        bool wasTicking = IsTicking;
        switch (key)
        {
            case "energy":
                Energy = value.AsInt;
                break;
            case "max_energy":
                MaxEnergy = value.AsInt;
                break;
            case "last_energy_update_time":
                LastEnergyUpdateTime = value.AsNumber;
                break;
            default:
                return;
        }

        if (key != "last_energy_update_time" && EnergyValueUpdated != null)
            EnergyValueUpdated(Energy);

        if (!wasTicking && IsTicking)
        {
            if (OnTickableStateStarted != null)
                OnTickableStateStarted(this);
        }
        else if (OnTimeChanged != null)
        {
            OnTimeChanged(this);
        }
    }

    /// <summary>
    /// Gives the points already due, e.g. after the game was paused past a tick.
    /// </summary>
    public void RefreshStatus()
    {
        if (IsTicking && TimeLeftForPartRegeneration <= 0)
            Use<ISharedController>().OnAction(CommandName, CommandParams);
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName.Length == 2)
            HandleContext(propertyValue, splitPropertyName[1]);
    }

    #region ITickable

    public string CommandName
    {
        get { return "TickParameterCommand"; }
    }

    public Dictionary<string, object> CommandParams
    {
        get { return new Dictionary<string, object> { { "parameter_name", ENERGY_PARAMETER } }; }
    }

    public long ExpiresDate
    {
        get { return (long)Math.Ceiling(LastEnergyUpdateTime + PartRegenerationTime); }
    }

    public bool IsTicking
    {
        get { return Energy < MaxEnergy; }
    }

    public bool IsBatchRequiredOnTick
    {
        get { return false; }
    }

    #endregion
}
