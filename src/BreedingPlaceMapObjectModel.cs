/*
 * Models a breeding place on the map, extending the dragon location with a rate, a breeding type
 * and temporary cash. These fields are read from the initial hash in Parse and from per-field
 * context events. Server timestamps for cash changes are turned into local DateTime values.
 * Setting the state id to 3 or 4 schedules a SELECTION_COMPLETE notification. GetCurrentMoney
 * returns zero.
 */
using System;
using UnityEngine;
using Tools;

public class BreedingPlaceMapObjectModel : DragonLocationModel
{
	public int Rate { get; private set; }
	public string BreedingType { get; private set; }
	public double TempCash { get; private set; }
	public DateTime CashChangedTime { get; private set; }

	public BreedingPlaceMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash) : base(definition, container, hash)
	{
	}

	/// <summary>
	/// Gives its own message whenever blocked, which includes blocking by dragons from the base
	/// class, and an empty string otherwise.
	/// </summary>
	public override string BlockedMessage { get { return IsBlocked ? "breeding_cave_not_empty" : string.Empty; } }

	public override void Parse(AJSValue hash)
	{
		base.Parse(hash);
		if (hash != null)
		{
			if (hash.HasProperty("temp_cash"))
			{
				TempCash = hash["temp_cash"].AsNumber;
			}
			if (hash.HasProperty("cash_changed_time"))
			{
				var data = hash["cash_changed_time"].AsNumber;
				// Shifts local now back by how long ago the change happened in server time; e.g.
				// server time 10000 ms and data 4000 ms give DateTime.Now minus 6000 ms.
				CashChangedTime = DateTime.Now.AddMilliseconds(-(Use<ITimeProvider>().GetTime() - data));
			}

			if (hash.HasProperty("rate"))
			{
				Rate = hash["rate"].AsInt;
			}

			if (hash.HasProperty("breeding_type"))
			{
				BreedingType = hash["breeding_type"].AsString;
			}
		}
	}

	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		base.HandleContextEvent(splitPropertyName, propertyValue);

		// Only four-part paths name a single field at index 3; other lengths are left to the base
		// handler.
		if (splitPropertyName.Length == 4)
		{
			if (splitPropertyName[3] == "temp_cash")
			{
				TempCash = propertyValue.AsNumber;
			}
			else if(splitPropertyName[3] == "cash_changed_time")
			{
				var data = propertyValue.AsNumber;
				CashChangedTime = DateTime.Now.AddMilliseconds(-(Use<ITimeProvider>().GetTime() - data));
			}
			else if (splitPropertyName[3] == "rate")
			{
				Rate = propertyValue.AsInt;
			}
			if (splitPropertyName[3] == "breeding_type")
			{
                BreedingType = propertyValue.AsString;
			}
		}
	}

	protected override void SetStateId(int value)
	{
		base.SetStateId(value);
		if (StateId == 3)
		{
			// Time left until StateExpiresDate; the notification is scheduled with that delay only
			// while it is still in the future.
			var time = StateExpiresDate - Use<ITimeProvider>().GetTime();
			if (time > 0)
				Use<INotificationManager>().MakeNotification(NotificationType.SELECTION_COMPLETE, ItemId, null, time);
		}
		if (StateId == 4)
		{
			// State 4 schedules the same notification with zero delay.
			Use<INotificationManager>().MakeNotification(NotificationType.SELECTION_COMPLETE, ItemId, null, 0);
		}
	}

	public ISharedController SharedController;
	public IMapView MapView;

	public int GetCurrentMoney()
	{
		return 0;
	}
}
