/*
 * Keeps the client-side state of one rewarded ad: when it was last updated, its streak, and when
 * it can be shown again. Server context events arrive through HandleContextEvent and are applied
 * property by property in UpdateProperty. A newer last_update_time re-registers the model with the
 * tick controller and schedules a local reminder. Times are in milliseconds, and the wait length
 * comes from the ad's definition. Dispose undoes the observer and tick registrations and cancels
 * the reminder.
 */
using System;
using UnityAds;
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.Definitions.CommonDefinition;

public class AdModel : AContextEventHandler, IDisposable, ITimeLimited, ITimeRanged, INotifiable
{
    private readonly string _adDefinitionId;

    public AdModel(IServiceContainer container, string adDefinitionId) : base(container)
    {
        _adDefinitionId     = adDefinitionId;
        // The observer stays registered until Dispose removes it, so every instance must be
        // disposed.
        NotificationCenter.DefaultCenter.AddObserver(this, typeof (ITimeRangedEventListener));
    }

    /// <summary>
    /// The ad's zone, which is its definition id (the id the ad service is asked with).
    /// </summary>
    public string ZoneId { get { return _adDefinitionId; } }

    /// <summary>
    /// Time left until the ad can be shown again, as text; nothing once it can.
    /// </summary>
    public string StringTime { get { return TimeToWait > 0 ? ToolHelper.StringifyTime(TimeToWait) : string.Empty; } }

    public int Streak           { get; private set; }
    public double LastUpdateTime  { get; private set; }
    /// <summary>
    /// Example: LastUpdateTime 1000 and UpdateTime 4000 give NextUpdateTime 5000.
    /// </summary>
    public double NextUpdateTime  { get { return LastUpdateTime + AdDefinition.UpdateTime; } }

    public UnityAdDefinition AdDefinition
    {
        get
        {
            // Without a definition id no lookup is made, so members that read AdDefinition will
            // get null.
            if (String.IsNullOrEmpty(_adDefinitionId))
                return null;

            return Use<IDataCenter>().Definitions.GetDefinition<UnityAdDefinition>(_adDefinitionId);
        }
    }

    public void UpdateProperty(string name, AJSValue value)
    {
        switch (name)
        {
            case "last_update_time":
                var potentialValue = value.AsNumber;
                // Only a strictly newer time is accepted, so a repeated or older value leaves the
                // timer and the reminder untouched.
                if (potentialValue > LastUpdateTime)
                {
                    LastUpdateTime = value.AsNumber;
                    // Unregisters and then registers again, so the tick controller receives this
                    // model with its new time range.
                    Use<ITickController>().UnregisterTimeRanged(this);
                    Use<ITickController>().RegisterTimeRanged(this);
                    ScheduleNotifications();
                }
                break;

            case "streak":
                // Streak is only stored; it does not touch the timer or the reminder.
                Streak = value.AsInt;
                break;
        }
    }


    public bool CanShow
    {
        // True only when the ads service reports no reason against showing.
        get { return Use<IUnityAdsService>().CanShowAd(AdDefinition) == CantShowReason.None; }
    }


    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // Non-object values are ignored; unknown property names in an object fall through
        // UpdateProperty's switch unchanged.
        if (!propertyValue.IsObject) return;

        var propertyNames = propertyValue.GetPropertyNames();
        foreach (var propertyName in propertyNames)
            UpdateProperty(propertyName, propertyValue[propertyName]);
    }

    #region ITimeLimited

    public double TimeToWait
    {
        get
        {
            // Becomes negative once the wait is over, which makes StringTime empty.
            return NextUpdateTime - TimeProvider.Instance.GetTime();
        }
    }

    public TimeSpan GetTimeLeft()
    {
        return TimeSpan.FromMilliseconds(TimeToWait);
    }

    public TimeSpan GetTimePass()
    {
        return TimeSpan.FromMilliseconds(TimeProvider.Instance.GetTime() - LastUpdateTime);
    }

    public float GetProgress()
    {
        var tleft = GetTimeLeft();
        var tpass = GetTimePass();

        // This works out to elapsed time divided by UpdateTime. Example: last 1000, UpdateTime
        // 4000, now 2000 gives tleft 3000, tpass 1000, progress 0.25; at now 6000 it is 5000/4000
        // = 1.25, so the value passes 1 after the wait ends.
        return (float) (tpass.TotalMilliseconds / (tleft + tpass).TotalMilliseconds);
    }

    public  double StartDate { get { return LastUpdateTime; } }
    public double ExpiresDate { get { return NextUpdateTime; } }

    public bool IsActive(double time)
    {
        // Strict comparison: at exactly NextUpdateTime the ad is no longer active.
        return NextUpdateTime > time;
    }

    public void Notify(NotificationCenter.Notification notification)
    {
        var seender = notification.Data["obj"];
        // Only notifications whose "obj" is this very instance are handled; others are for other
        // models.
        if (seender != this) {
            return;
        }

        var isActiveNow = IsActive(Use<ITimeProvider>().GetTime());
        if (!isActiveNow) {
            CancelNotifications();
        }
    }
    #endregion


    #region Notification

    NotificationType? NotificationType
    {
        get
        {
            // Only energy and real-balance rewards have a reminder type; any other reward type
            // returns null, and nothing is scheduled or cancelled.
            switch (AdDefinition.RewardType)
            {
                case AdRewardType.FightEnergy:
                    return global::NotificationType.FreeEnergyReady;

                case AdRewardType.RealBalance:
                    return global::NotificationType.FreeRealReady;

                default:
                    return null;
            }
        }
    }

    void ScheduleNotifications()
    {
        if (NotificationType.HasValue)
            Use<INotificationManager>().MakeNotification(NotificationType.Value, 0, null, AdDefinition.UpdateTime);
    }

    void CancelNotifications()
    {
        // The same call with -1 in place of a delay is how the reminder is cancelled.
        if (NotificationType.HasValue)
            Use<INotificationManager>().MakeNotification(NotificationType.Value, 0, null, -1);
    }

    #endregion

    public void Dispose()
    {
        NotificationCenter.DefaultCenter.RemoveObserver(this, typeof (ITimeRangedEventListener));
        Use<ITickController>().UnregisterTimeRanged(this);
        CancelNotifications();
    }
}
