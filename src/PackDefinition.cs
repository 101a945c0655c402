/*
 * Describes a time-limited purchase pack read from its data hash. The constructor indexes in-app
 * products by currency and product id, flattens them into a product-to-type map, and maps
 * discounted products to discount strings. Start and expiry are millisecond timestamps. IsActive,
 * the time-left and time-passed spans and GetProgress read the current time from TimeProvider,
 * giving zero spans and full progress outside the window.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using Assets.Scripts.Gui.Dialog;

public class PackDefinition : BaseDefinition, ITimeLimited, ITimeRanged, IObjectDefinitionDescription
{
    private Dictionary<string, string> mDiscounts;
    private readonly string mNameId;

    public PackDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // Both maps exist even when the hash has no pack_iap_ids section.
        ProductPresent = new Dictionary<string, string>();
        IapInfos = new Dictionary<string, Dictionary<string, PackItem>>();
        if (hash.HasProperty("pack_iap_ids"))
        {
            var currencies = hash["pack_iap_ids"].GetPropertyNames();

            foreach (var currency in currencies)
            {
                // Non-object entries are skipped. ProductPresent merges products from all
                // currencies, so a product id repeated under a later currency keeps the later type
                // id.
                if (!hash["pack_iap_ids"][currency].IsObject)
                    continue;

                var iaps = new Dictionary<string, PackItem>();
                foreach (var key in hash["pack_iap_ids"][currency].GetPropertyNames())
                {
                    AJSValue value = hash["pack_iap_ids"][currency][key];
                    var item = new PackItem
                    {
                        TypeId = value["type_id"].AsString,
                        ItemType = DeferredItem.ParseItemType(value["item_type"].AsString),
                        ProductId = key
                    };

                    iaps[key] = item;
                    ProductPresent[key] = item.TypeId;
                }

                IapInfos[currency] = iaps;
            }
        }

        if(hash.HasProperty("discounts"))
        {
            mDiscounts = new Dictionary<string, string>();
            foreach(var disc in hash["discounts"].ToList())
            {
                var discount = disc["discount"].AsString;
                
                foreach(var product in disc["products"].ToList())
                {
                    // A product listed in several discount entries keeps the last discount seen.
                    mDiscounts[product.AsString] = discount;
                }
            }
        }

        mNameId = "pack_offer_button";
        // The level floor is 1: a min_level of 0 or below becomes 1.
        MinLevel = hash.HasProperty("min_level") ? Mathf.Max(hash["min_level"].AsInt, 1) : 1;
        StartDate = hash.HasProperty("pack_start_date") ? (long)hash["pack_start_date"].AsNumber : 0;
        // Without pack_expires_date the expiry is 0, so IsActive is false for any positive time.
        ExpiresDate = hash.HasProperty("pack_expires_date") ? (long)hash["pack_expires_date"].AsNumber: 0;
        IconId = hash.HasProperty("icon_id") ? hash["icon_id"].AsString : null;
    }

    public string Description
    {
        get { return Name; }
    }

    public string IconId { get; private set; }

    public InfoType InfoType
    {
        get { return InfoType.None; }
    }

    public IBaseDefinition InfoDefinition
    {
        get { return this; }
    }

    public string Name
    {
        get
        {
            return Locale.Instance.GetString(mNameId);
        }
    }

    public int MinLevel
    {
        get;
        private set;
    }

    public double StartDate
    {
        get;
        private set;
    }

    public double ExpiresDate
    {
        get;
        private set;
    }

    public bool IsActive(double time)
    {
        // Both ends of the window are inclusive.
        return time >= StartDate && time <= ExpiresDate;
    }

    public Dictionary<string, Dictionary<string, PackItem>> IapInfos { get; private set; }
    public Dictionary<string, string> ProductPresent { get; private set; }

	public bool HasDiscounts()
	{
		return mDiscounts != null && mDiscounts.Count > 0;
	}

    public List<string> GetDiscountTypeIds()
    {
        // mDiscounts is null unless a discounts section was parsed, so check HasDiscounts first.
        return new List<string>(mDiscounts.Keys);
    }

	public bool HasDiscountFor(string typeId)
	{
		return mDiscounts != null && mDiscounts.ContainsKey(typeId);
	}

	public string GetPriceTypeFor(string typeId)
	{
		// Throws for a type id with no discount; check HasDiscountFor first.
		return mDiscounts[typeId];
	}

	public TimeSpan GetTimeLeft()
	{
		if(IsActive(TimeProvider.Instance.GetTime()))
		{
			// Times are in milliseconds, hence the division: expiry 61000 at time 31000 leaves 30
			// seconds.
			var timeleft = TimeSpan.FromSeconds((ExpiresDate - TimeProvider.Instance.GetTime()) / 1000);
			if(timeleft.TotalSeconds < 0)
			{
				timeleft = new TimeSpan();
			}

			return timeleft;
		}

		return new TimeSpan();
	}

	public TimeSpan GetTimePass()
	{
		if(IsActive(TimeProvider.Instance.GetTime()))
		{
			var timePass = TimeSpan.FromSeconds((TimeProvider.Instance.GetTime() - StartDate) / 1000);

			if(timePass.TotalSeconds < 0)
			{
				timePass = new TimeSpan();
			}

			return timePass;
		}

		return new TimeSpan();
	}

	public float GetProgress()
	{
		if(!IsActive(TimeProvider.Instance.GetTime()))
		{
			return 1;
		}

		var timeleft = GetTimeLeft();
		var timepass = GetTimePass();

		// Example: start 1000, expiry 61000 and time 31000 give 30 s passed of 60 s total, so 0.5.
		// An inactive pack reports 1.
		return (float) (timepass.TotalMilliseconds / (timeleft + timepass).TotalMilliseconds);
	}

    public class PackItem
    {
        public PackItem()
        {
        }

        public string TypeId { get; set; }
        public DeferredItem.StoredItemType ItemType { get; set; }
        public string ProductId { get; set; }
    }
}
