/*
 * Tracks the current gift-for-review offer from context events whose second part is
 * gift_for_review. A three-part current event carries the whole offer with texts, icons and an
 * optional status, while a four-part current.status event updates only the status. Status changes
 * raise OnStatusCanged, and the rate-us dialog flag turns off for good after an update that
 * arrives while the status is ShowRateUs.
 */
using Tools;
using System;

public class GiftForReviewModel : AContextEventHandler
{
	public enum Status
	{
		NotInAction = 0,
		StartAction = 1,
		GetGift = 2,
		RateUs = 3,
		DontWantRateUs = 4,
		ShowRateUs = 5
	}
	public Status CurrentStatus { get; private set; }
	public string TypeId { get; private set; }
	public string Message { get; private set; }
	public string NpcIconId { get; private set; }
	public string IconId { get; private set; }

	private bool mCanShowRateUsDialog = true;
	public bool CanShowRateUsDialog { get { return mCanShowRateUsDialog; } }

	public event Action OnStatusCanged;

	public GiftForReviewModel(IServiceContainer container) : base(container)
	{
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		if (splitPropertyName.Length < 2 || splitPropertyName[1] != "gift_for_review")
			return;
		if (splitPropertyName.Length >= 3 && splitPropertyName[2] == "current")
		{
			if (splitPropertyName.Length == 4 && splitPropertyName[3] == "status")
			{
				ParseStatus(propertyValue);
			}
			else if (splitPropertyName.Length == 3)
			{
				// GetProperty is used for these four fields without presence checks, unlike
				// status.
				TypeId = propertyValue.GetProperty("type_id").AsString;
				Message = propertyValue.GetProperty("message").AsString;
				NpcIconId = propertyValue.GetProperty("npc_icon_id").AsString;
				IconId = propertyValue.GetProperty("icon_id").AsString;
				if (propertyValue.HasProperty("status"))
				{
					ParseStatus(propertyValue["status"]);
				}
			}
		}
	}

	private void ParseStatus(AJSValue _state)
	{
		var oldStatus = CurrentStatus;
		CurrentStatus = (Status)_state.AsInt;

		// Any update received while in ShowRateUs, even a repeat of it, disables the dialog.
		if (oldStatus == Status.ShowRateUs)
		{
			mCanShowRateUsDialog = false;
		}

		// Only an actual change of status raises the event.
		if (oldStatus != CurrentStatus && OnStatusCanged != null)
		{
			OnStatusCanged();
		}
	}
}
