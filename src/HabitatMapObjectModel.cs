/*
 * Tracks a habitat's accumulated cash: a stored amount, a per-minute rate, the local time of the
 * last change and a cap. Parse and HandleContextEvent fill these from server hashes and property
 * events, converting the server's change timestamp to local time. GetCurrentMoney extrapolates the
 * cash from these values. When the rate or the state changes while the habitat is in a normal
 * state, a HABITAT_FULL notification is rescheduled for the moment cash reaches MaxCash.
 */
using System;
using UnityEngine;

public class HabitatMapObjectModel : DragonLocationModel
{
    private const string MAX_CASH_PROPERTY_NAME = "max_cash";

    /// <summary>
    /// Null until the server sends max_cash or the getter first falls back to the definition.
    /// </summary>
    private int? _maxCash;

    /// <summary>
    /// NORMAL and NORMAL_WITH_MONEY are the cash-producing states used by the notification, upgrade
    /// and collect checks.
    /// </summary>
    public enum States
    {
        BUILDING = 0,
        BUILDING_COMPLETE = 1,
        NORMAL = 2,
        NORMAL_WITH_MONEY = 3,
        UPGRADING = 4
    }

    public HabitatMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash) : base(definition, container, hash)
    {

    }

    public int Rate { get; private set; }
    public double TempCash { get; private set; }
    public DateTime CashChangedTime { get; private set; }
    public int MaxCash
    {
        get
        {
            if (!_maxCash.HasValue)
            {
                var definition = Definition as HabitatDefinition;
                _maxCash = definition.MaxCash;
            }

            return _maxCash.Value;
        }

        private set { _maxCash = value; }
    }


    public override void Parse(AJSValue hash)
    {
        base.Parse(hash);

        if (hash == null) return;

        if (hash.HasProperty("temp_cash"))
            TempCash = hash["temp_cash"].AsNumber;
        if (hash.HasProperty("cash_changed_time"))
        {
            double serverTime = hash["cash_changed_time"].AsNumber;
            // Moves local now back by how far the server clock is past the stamp; if the server
            // time is 10,000 ms after the stamp, CashChangedTime lands 10 s before DateTime.Now.
            CashChangedTime = DateTime.Now.AddMilliseconds(-(Use<ITimeProvider>().GetTime() - serverTime));
        }
        else
            CashChangedTime = DateTime.MinValue;

        if (hash.HasProperty("rate"))
            Rate = hash["rate"].AsInt;
        if (hash.HasProperty(MAX_CASH_PROPERTY_NAME))
            MaxCash = hash[MAX_CASH_PROPERTY_NAME].AsInt;
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);

        // Only map.<collection>.<id>.<property> events are handled here.
        if (splitPropertyName.Length != 4)
            return;

        if (splitPropertyName[3] == "temp_cash")
            TempCash = propertyValue.AsNumber;
        else if (splitPropertyName[3] == "cash_changed_time")
        {
            double serverTime = propertyValue.AsNumber;
            CashChangedTime = DateTime.Now.AddMilliseconds(-(Use<ITimeProvider>().GetTime() - serverTime));
        }
        else if (splitPropertyName[3] == "rate")
        {
            Rate = propertyValue.AsInt;
            if (mStateId == (int)States.NORMAL_WITH_MONEY || mStateId == (int)States.NORMAL)
            {
                double timeLeft = 0;
                // The minutes to fill are (MaxCash - TempCash) / Rate, and multiplying by 60000
                // gives milliseconds. For example, MaxCash 100, TempCash 40 and Rate 5 give 12
                // minutes, so the habitat fills 720,000 ms after CashChangedTime. A past fill time
                // is clamped to 0.
                if (Rate != 0 && CashChangedTime != DateTime.MinValue)
                    timeLeft = (CashChangedTime.AddMilliseconds((MaxCash - TempCash) / Rate * 60000) - DateTime.Now).TotalMilliseconds;
                if (timeLeft < 0)
                    timeLeft = 0;
                Use<INotificationManager>().MakeNotification(NotificationType.HABITAT_FULL, ItemId, Definition.Name, timeLeft);
            }
        }
        else if (splitPropertyName[3] == MAX_CASH_PROPERTY_NAME)
        {
            MaxCash = propertyValue.AsInt;
        }
    }

    public int GetCurrentMoney()
    {
        // For example, TempCash 40, Rate 5 and 3 minutes elapsed give 55; the result is then
        // capped at MaxCash and floored at 0.
        double moneyLeft = TempCash + (DateTime.Now - CashChangedTime).TotalMinutes * Rate;
        int value = (int)Math.Min(moneyLeft, MaxCash);
        return value > 0 ? value : 0;
    }

    public override bool IsInUpgradableState()
    {
        // Upgradeable only when no upgrade has started (start date 0) and the state is NORMAL (2)
        // or NORMAL_WITH_MONEY (3).
        return mUpgradeStartDate == 0 && ((int)States.NORMAL_WITH_MONEY >= mStateId && mStateId >= (int)States.NORMAL);
    }

    public bool CanCollectReward
    {
        // Collecting needs the player's own local map and a cash-producing state.
        get { return SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP && (StateId == (int)States.NORMAL || StateId == (int)States.NORMAL_WITH_MONEY); }
    }

    protected override void SetStateId(int value)
    {
        base.SetStateId(value);
        if (mStateId == (int)States.NORMAL_WITH_MONEY || mStateId == (int)States.NORMAL)
        {
            // Same fill-time computation as the rate event, rerun after any state change into a
            // normal state.
            double timeLeft = 0;
            if (Rate != 0 && CashChangedTime != DateTime.MinValue)
                timeLeft = (CashChangedTime.AddMilliseconds((MaxCash - TempCash) / Rate * 60000) - DateTime.Now).TotalMilliseconds;
            if (timeLeft < 0)
                timeLeft = 0;
            Use<INotificationManager>().MakeNotification(NotificationType.HABITAT_FULL, ItemId, Definition.Name, timeLeft);
        }
    }
}
