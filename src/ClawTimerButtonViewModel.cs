/*
 * Timer button for a hidden claw event: the first ClawEventModel among the active hidden event
 * models supplies the layout sprite and the expiry countdown. The button shows only while such an
 * event exists and the player is at home. Every getter queries the services again on each read,
 * and Invalidate, run by the base class's timer, notifies only the three values that change.
 */
using System.Linq;
using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Infrastracture.Services;

public class ClawTimerButtonViewModel : TimerButtonViewModel
{
	public ClawTimerButtonViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{ }

	public override string LayoutSpriteName
	{
		get
		{
			var events = Use<IActiveEventsHolder>();
			if (events.ActiveHiddenModels != null &&
				events.ActiveHiddenModels.Count > 0)
			{
				// With several claw events active, only the first in list order is used.
				var hiddenEvent = events.ActiveHiddenModels.OfType<ClawEventModel>()
				                        .FirstOrDefault();
				if (hiddenEvent != null)
				{
					return hiddenEvent.TradeDialogTexture;
				}
			}
			return "icon_actions_clow";
		}
	}

	public override string Title
	{
		get { return Locale.Instance.GetString("claw_offer_title"); }
	}

	public override string TimeLeft
	{
		get
		{
			var events = Use<IActiveEventsHolder>();
			if (events.ActiveHiddenModels != null &&
				events.ActiveHiddenModels.Count > 0)
			{
				var currentTime = Use<ITimeProvider>().GetTime();
				var hiddenEvent = events.ActiveHiddenModels
					.OfType<ClawEventModel>()
					.FirstOrDefault();
				if (hiddenEvent != null)
				{
					// Expiry minus now, formatted with the short schema to two units; null when no
					// claw event is found.
					return (hiddenEvent.ExpiresDate-currentTime)
						.StringifyTime(ToolHelper.SHORT_TIME_SCHEMA, 2);
				}
			}
			return null;
		}
	}

	public override bool IsVisible
	{
		get
		{
			var hiddenEvent = Use<IActiveEventsHolder>().ActiveHiddenModels.OfType<ClawEventModel>().FirstOrDefault();
			var isAtHome = Use<ISocialManager>().IsAtHome;
			return hiddenEvent != null && isAtHome;
		}
	}

	public override void Invalidate()
	{
		PropertyChanged(() => LayoutSpriteName);
		PropertyChanged(() => TimeLeft);
		PropertyChanged(() => IsVisible);
	}

	protected override bool LoadIcon
	{
		get { return true; }
	}
}
