/*
 * Timer button for cross-promotion offers, with fixed icon, background and layout sprites and its
 * own label colour and effect. It shows while the cross-promo service has offers and the old
 * tutorial is not running, and counts down the service's smallest remaining time.
 */
using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Infrastracture.Services;
using UnityEngine;
using ICrossPromo = Assets.Scripts.Infrastracture.Services.ICrossPromo;

public class CrossPromoTimerButtonViewModel : TimerButtonViewModel
{
	public CrossPromoTimerButtonViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	public override string IconKey
	{
		get { return "icon_cross_promo"; }
	}

	public override string Title
	{
		get { return Locale.Get("cross_promo_button"); }
	}

	public override string BackgroundSpriteName
	{
		get { return "icon_cross_promo_bg"; }
	}

	public override string LayoutSpriteName
	{
		get { return "icon_gift_lent_yellow"; }
	}

	public override UILabel.Effect EffectStyle
	{
		get { return Constants.Styles.LabelEffects.CrossPromoTimerTextEffect; }
	}

	public override Color TimeColor
	{
		get { return Constants.Styles.Colors.CrossPromoTimerTextColor; }
	}

	public override string TimeLeft
	{
		get
		{
			var timeLeft = Use<ICrossPromo>().MinimumTimeLeft;
			// Zero or negative time yields an empty string instead of a countdown.
			return timeLeft > 0
				       ? timeLeft.StringifyTime(ToolHelper.SHORT_TIME_SCHEMA, 2)
				       : string.Empty;
		}
	}

	public override bool IsVisible
	{
		get { return Use<ICrossPromo>().HasOffersToShow && !TutorialModel.InTutorialOld; }
	}
}
