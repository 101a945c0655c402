/*
 * Drives the time-limited pack offer button: it shows the button while a pack is active for the
 * player's level, shows the time until that pack expires, and opens the right purchase dialog on
 * click. Every member looks the active pack up again, so the values track level and time changes
 * on each refresh tick of the base class.
 */
using System;
using System.Linq;
using Assets.Scripts.Gui.CrossPromo;

public class PackButtonViewModel : TimeRangedButtonViewModel
{
    public PackButtonViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    {
    }

    protected override string IconKey
    {
        // HasFlag returns true when every bit of BuildTypeId is also set in Mobile, so mobile
        // builds get the first icon key and all others get the second.
        get { return (Garsatia.Core.Config.BuildType.Mobile.HasFlag(Use<IConfig>().BuildTypeId)) ? "icon_offers_0" : "icon_offers_surprize_green"; }
    }

    public override string Title
    {
        get { return Locale.Instance.GetString("pack_offer_button"); }
    }

    public override string TimeLeft
    {
        get
        {
            var currentTime = TimeProvider.Instance.GetTime();

            PackDefinition activePack =
                Locator.Def.PacksDefinition.GetActivePack(Locator.Player.Level);

            // The remaining time is ExpiresDate minus the current time, converted to long before
            // formatting. The result is null when no pack is active.
            return (activePack != null)
                ? ToolHelper.StringifyTime(Convert.ToInt64(activePack.ExpiresDate - currentTime), ToolHelper.SHORT_TIME_SCHEMA, 2)
                : null;
        }
    }
    
    public override bool IsVisible
    {
        get
        {
            PackDefinition activePack =
                Locator.Def.PacksDefinition.GetActivePack(Locator.Player.Level);

            return activePack != null;
        }
    }

    /// <summary>
    /// This relies on an active pack existing, as IsVisible only shows the button in that case.
    /// Packs with IAP entries open the packs dialog. Otherwise the market opens with the pack's
    /// first discount type, and First throws if the pack lists none.
    /// </summary>
    public override void OnClick()
    {
        PackDefinition activePack = Locator.Def.PacksDefinition.GetActivePack(Locator.Player.Level);

        if (activePack.IapInfos.Count > 0)
        {
            GuiManager.I.ShowDialog<DialogPacksMediator>().Init();
        }
        else
        {
            var marketMediator = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
            var discountType = activePack.GetDiscountTypeIds().First();// SmartDiscounts: will take first discount type from Pack as preferred

            marketMediator.Init(null, null, discountType, true, true);
        }
    }
}
