/*
 * Drives a cross-promo button. It is shown when the cross-promo service has offers and the old
 * tutorial is not running. Its timer shows the service's MinimumTimeLeft, and a click queues the
 * promo offers dialog rather than opening it at once. The background sprite, layout sprite, label
 * effect and timer color are overridden with cross-promo styling.
 */
using UnityEngine;

internal class CrossPromoButtonViewModel : TimeRangedButtonViewModel
{
  public CrossPromoButtonViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }

  protected override string IconKey { get { return "icon_cross_promo"; } }
  public override string Title { get { return Locale.Get("cross_promo_button"); } }

  public override string BackgroundSpriteName { get { return "icon_cross_promo_bg"; } }
  public override string LayoutSpriteName { get { return "icon_gift_lent_yellow"; } }
  public override UILabel.Effect EffectStyle { get { return Constants.Styles.LabelEffects.CrossPromoTimerTextEffect; } }
  public override Color TimeColor { get { return Constants.Styles.Colors.CrossPromoTimerTextColor; } }

  public override string TimeLeft
  {
    get
    {
      double minimumTimeLeft = Use<Assets.Scripts.Infrastracture.Services.ICrossPromo>().MinimumTimeLeft;
      // A zero or negative time left yields an empty string rather than null, so the timer shows
      // blank text.
      if (minimumTimeLeft > 0)
        return ToolHelper.StringifyTime(System.Convert.ToInt64(minimumTimeLeft), ToolHelper.SHORT_TIME_SCHEMA, 2);
      return string.Empty;
    }
  }

  public override bool IsVisible
  {
    get { return Use<Assets.Scripts.Infrastracture.Services.ICrossPromo>().HasOffersToShow && !TutorialModel.InTutorialOld; }
  }

  public override void OnClick()
  {
    GuiManager.I.ShowDialog<Assets.Scripts.Gui.CrossPromo.PromoOffersDialogMediator>(null, null, ShowMethod.Queued);
  }
}
