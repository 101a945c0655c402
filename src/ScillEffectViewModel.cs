/*
 * Holds a skill hit's state changes and target dragon for the effect view. PlayShowDamage sends
 * each HP change to the HUD, clamped at zero (a new_value of -15 shows 0), and returns false when
 * the changes are null or a scene is loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tools;

public class ScillEffectViewModel : ViewModelBase
{
    public ScillEffectViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    public List<DLFSkillDefiition.DLFChangedState> Changes { get; set; }

    public string DamageTakenDragonId { get; set; }

    public bool PlayShowDamage()
    {
        if (Changes == null || this.Use<IScenesController>().State == LoadingSceneSate.Loading)return false;

        Changes.Where(a => a.param_name == DLFSkillDefiition.ChangedState.HP).ForEach(a =>
            {
                this.Use<DLFBattleManagerViewController>().mDLFScreenBattleHUDMediator.UpdateDragonHp(DamageTakenDragonId, Math.Max(a.new_value, 0));
            }
        );
        return true;
    }
}
