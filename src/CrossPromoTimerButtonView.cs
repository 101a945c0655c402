/*
 * A grid timer button for cross-promotion that opens the promo offers dialog on a click, passing
 * no extra data.
 */
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(CrossPromoTimerButtonView), "CrossPromoTimerButton")]
class CrossPromoTimerButtonView : Assets.Scripts.Gui.Dialog.GridTimerButtonMediator<CrossPromoTimerButtonViewModel>
{
	public override void OnClick()
	{
		Use<IGuiManager>().CreateView<Assets.Scripts.Gui.CrossPromo.PromoOffersDialogMediator>(null, null);
	}
}
