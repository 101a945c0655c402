/*
 * Sets up cross-promo offers without holding up the loading queue. Start clears the service,
 * subscribes quests and requests a status, then completes at once; the status callback arrives
 * later. When it does, a handler for finished offers is attached, and outside the old tutorial
 * rewards are claimed and the offers dialog is queued at most once per calendar day.
 */
using System;
using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Infrastracture.Services;

public class CrossPromoTask : ContainerAsyncTask
{
	public CrossPromoTask()
	{
	}

	public override void Start()
	{
		base.Start();
		Container.Use<ICrossPromo>().Clear();
		Container.Use<ICrossPromo>().SubscribeQuests();
		Container.Use<ICrossPromo>().RequestStatus(StatusReceived);
		// Completes before the status arrives, so tasks that follow do not wait for the
		// cross-promo request.
		CallComplete();
	}

	private void StatusReceived(Status status)
	{
		// Removing before adding leaves one handler however many times a status is received.
		Container.Use<ICrossPromo>().OnSomeOfferDone -= OnOnSomeOfferDone;
		Container.Use<ICrossPromo>().OnSomeOfferDone += OnOnSomeOfferDone;
		// The offer-done handler is still attached during the tutorial; only claiming and showing
		// are skipped.
		if (TutorialModel.InTutorialOld)
		{
			return;
		}
		Container.Use<ICrossPromo>().ClaimRewards();
		ShowOfferIfNeed();
	}

	private void ShowOfferIfNeed()
	{
		if (Container.Use<ICrossPromo>().HasOffersToShow)
		{
			double? offerShownDate = PlayerPreferences.OfferShownDate;
			if (!offerShownDate.HasValue)
			{
				SetTimeAndShow();
				return;
			}
			DateTime shownAt = ToolHelper.UnixTimeStampToDateTime(offerShownDate.Value, true);
			DateTime now = ToolHelper.UnixTimeStampToDateTime(TimeProvider.Instance.GetTime(), true);
			// Compares calendar days, not elapsed time: shown at 23:50 and checked at 00:10 the
			// next day gives different dates, so the dialog shows again.
			if (shownAt.Date != now.Date)
			{
				SetTimeAndShow();
			}
		}
	}

	private void SetTimeAndShow()
	{
		Container.Use<ICrossPromo>().WhenStatusRecieved(delegate(Status status)
		{
			// Rechecks offers once a status is available, since claiming rewards may have changed
			// them.
			if (Container.Use<ICrossPromo>().HasOffersToShow)
			{
				PlayerPreferences.OfferShownDate = TimeProvider.Instance.GetTime();
				IGuiManager guiManager = Container.Use<IGuiManager>();
				guiManager.ShowDialog<PromoOffersDialogMediator>(null, null, ShowMethod.Queued, null);
			}
		});
	}

	private void OnOnSomeOfferDone(Offer offer)
	{
		IGuiManager guiManager = Container.Use<IGuiManager>();
		guiManager.ShowDialog<PromoTaskCompleteDialogMediator>(null, null, ShowMethod.Queued, delegate(PromoTaskCompleteDialogMediator dialog)
		{
			dialog.ViewModel.Offer = offer;
		});
	}
}
