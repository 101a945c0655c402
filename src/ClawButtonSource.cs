/*
 * Drives the claw-offer button. It becomes visible whenever the holder's active hidden models
 * include a ClawEventModel, and it counts down to that model's expiry. Tapping the button opens
 * the market on the treasures category filtered to real-currency items.
 */
using System;
using System.Linq;
using UnityEngine;
#region using

#endregion using

public class ClawButtonSource : BaseButtonSource
{
    #region Fields

    private const string DEFAULT_CLAW_EVENT_ICON = "icon_actions_clow";
    
    private readonly IActiveEnentHolder _holder;

    #endregion Fields

    #region Constructors

    public ClawButtonSource(IActiveEnentHolder holder)
    {
        _holder = holder;
    }

    #endregion Constructors

    #region Properties

    public override string Title
    {
        get { return Locale.Instance.GetString("claw_offer_title"); }
    }

    public override string TimeLeft
    {
        get
        {
            // Returns null when there are no hidden models or none of them is a claw event. The
            // remaining time is ExpiresDate minus the current provider time, rounded to a whole
            // number by Convert.ToInt64 and formatted with the short schema to two parts.
            if (_holder.ActiveHiddenModels != null && _holder.ActiveHiddenModels.Count > 0)
            {
                double currentTime = TimeProvider.Instance.GetTime();

                ClawEventModel clawModel = _holder.ActiveHiddenModels.OfType<ClawEventModel>().FirstOrDefault();
                if (clawModel != null)
                {
                    return ToolHelper.StringifyTime(Convert.ToInt64(clawModel.ExpiresDate - currentTime),
                                                    ToolHelper.SHORT_TIME_SCHEMA, 2);
                }
            }
            return null;
        }
    }

    public override void Update()
    {
        // Only the first claw model found matters for visibility.
        ClawEventModel clow = _holder.ActiveHiddenModels.OfType<ClawEventModel>().FirstOrDefault();
        IsVisible = (clow != null);
        // The icon is set to the fixed key whether the button is visible or not.
        IconKey = DEFAULT_CLAW_EVENT_ICON;
    }

    public override void OnClick()
    {
        GuiManager.I.Dialog.ShowDialog<DialogMarketMediatorBase>(null, ShowMethod.AddFront).Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
  
    }

    #endregion Properties
}
