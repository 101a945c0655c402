/*
 * Drives the pack-offer button from the pack that is active for the player's level. The button is
 * visible while such a pack exists, counts down to its expiry, and on tap opens either the packs
 * dialog or the market.
 */
using System;
using UnityEngine;
using System.Linq;
#region using

#endregion using

public class PackButtonSource : BaseButtonSource
{
    #region Fields

    private const string DEFAULT_PACKS_EVENT_ICON = "icon_offers_0";

    private readonly IDataCenter _dataCenter;
    
    #endregion Fields

    #region Constructors

    public PackButtonSource(IDataCenter dataCenter)
    {
        _dataCenter = dataCenter;
    }

    #endregion Constructors

    #region Properties

    public override string Title
    {
        get { return Locale.Instance.GetString("pack_offer_button"); }
    }

    public override string TimeLeft
    {
        get
        {
            double currentTime = TimeProvider.Instance.GetTime();
            // The active pack is looked up again on each read, so the countdown follows level
            // changes without waiting for Update.
            PackDefinition packDef = Locator.Def.PacksDefinition.GetActivePack(Locator.Player.Level);
            if (packDef != null)
            {
                // The remaining time is the expiry minus the current time, rounded by
                // Convert.ToInt64 and formatted with the short schema to two parts.
                return ToolHelper.StringifyTime(Convert.ToInt64(packDef.ExpiresDate - currentTime), ToolHelper.SHORT_TIME_SCHEMA, 2);
            }
            return null;
        }
    }

    public override void Update()
    {
        PackDefinition activePack = Locator.Def.PacksDefinition.GetActivePack(Locator.Player.Level);
        IsVisible = (activePack != null);
        // The icon is fixed and set whether or not a pack is active.
        IconKey = DEFAULT_PACKS_EVENT_ICON;
    }

    public override void OnClick()
    {
        PackDefinition packDefinition = Locator.Def.PacksDefinition.GetActivePack(Locator.Player.Level);
        // Packs with in-app purchase entries get the packs dialog. Any other pack opens the market
        // focused on its first discount type id.
        if (packDefinition.IapInfos.Count > 0)
            GuiManager.I.Dialog.ShowDialog<DialogPacksMediator>(null, ShowMethod.AddFront).Init();
        else
        {
            DialogMarketMediatorBase dialog = GuiManager.I.Dialog.ShowDialog<DialogMarketMediatorBase>(null, ShowMethod.AddFront);
            // First() throws when the pack has no discount type ids.
            string packTypeId = packDefinition.GetDiscountTypeIds().First();
            dialog.Init(null, null, packTypeId, true, true, null);
        }
    }

    #endregion Properties
}
