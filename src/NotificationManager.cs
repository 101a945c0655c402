/*
 * Base MonoBehaviour that collects pending reminders while the game runs and hands the valid ones
 * to a platform hook when the app pauses. MakeNotification adds, moves or removes a reminder keyed
 * by type and object id. It shifts times out of night hours and takes the message from the
 * localized table filled in Awake. On pause, the subclass hook runs, the preference is reread,
 * referral reminders are refreshed, and PushValidNotifications passes each survivor to
 * OnAddNotificationToServices. On resume only OnUnpause runs. The list is not cleared after a
 * push.
 */
using Garsatia.Core.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateMonoObject("NotificationManager", true)]
public abstract class NotificationManager : ServiceBaseMonoBehaviour, IGuiDrawer, IModelService, INotificationManager
{
    /// <summary>
    /// Set from the player preference. When false, only NONDISCONNECTABLE_REFERAL_MESSAGE entries
    /// can be sent.
    /// </summary>
    protected bool _isNotificationsAvailable;

    protected int _lastNotificationId;
    /// <summary>
    /// Localization keys per type; a type missing here cannot be added. The two referral types
    /// share one array.
    /// </summary>
    protected readonly Dictionary<NotificationType, IList<string>> _messages = new Dictionary<NotificationType, IList<string>>();

    /// <summary>
    /// Holds at most one entry per (type, objectId) pair, because MakeNotification updates an
    /// existing match instead of adding a new one.
    /// </summary>
    protected List<NotificationData> _curNotificatoins = new List<NotificationData>();

    private bool _devPause;

    protected NotificationManager() { }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        Use<IIMGuiDrawingService>().Subscribe(this);
    }

    /// <summary>
    /// Called once from Awake; a second call would throw on the duplicate dictionary keys.
    /// </summary>
    private void Initialize()
    {
        _messages.Add(NotificationType.SELECTION_COMPLETE, new[] { "notification_selection_complete_1" });
        _messages.Add(NotificationType.EGG_COMPLETE, new[] { "notification_egg_complete_1" });
        _messages.Add(NotificationType.HABITAT_FULL, new[] { "notification_habitat_full_1" });
        _messages.Add(NotificationType.BUILDING_COMPLETE, new[] { "notification_building_complete_1" });
        _messages.Add(NotificationType.ISLAND_ARRIVED, new[] { "notification_island_arrived" });
        var mass = new[] { "notification_referal_message_1" };
        _messages.Add(NotificationType.REFERAL_MESSAGE, mass);
        _messages.Add(NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE, mass);
        _messages.Add(NotificationType.DailyRewardReady, new[] { "daily_reward_start" });
        _messages.Add(NotificationType.DailyRewardGoingDissapear, new[] { "daily_reward_finish" });
        _messages.Add(NotificationType.FreeEnergyReady, new[] { "free_energy_ready" });
        _messages.Add(NotificationType.FreeRealReady, new[] { "free_real_ready" });

    }

    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // Returns right away, so resuming neither changes nor clears the pending list.
            OnUnpause();
            return;
        }

        // The order matters. The platform hook snapshots device state first, the preference is
        // refreshed before filtering, and referral reminders are added before the push so they
        // take part in it.
        OnInitializedPause();
        GetNotificationPref();
        AddReferalMessage();
        PushValidNotifications();
    }

    public int MakeNotification(NotificationType type, int objectId, string objTitle, double time)
    {
        // Reminders are only taken while the player is on the home map.
        if (Use<ISocialManager>().MapState != MapSocialState.LOCAL_MAP || type == NotificationType.NONE)
        {
            return -1;
        }

        // Looked up before coercion so that a zero or negative time can remove an existing entry.
        var notification = GetNotification(type, objectId);
        // Example: at 22:00 a 4-hour delay would land at 02:00, so it becomes the 11 hours until
        // 09:00 that day.
        time = CoerceTime(time);

        if (time <= 0)
        {
            _curNotificatoins.Remove(notification);
            DebugLogs.D.Log("AlarmNotifications", string.Format("REM {0} (typeId:{1}, objectId:{2})", notification, type, objectId));
            return -1;
        }

        if (notification != null)
        {
            // An existing entry keeps its message and AlterName and only its fire time moves.
            // Repeated referral calls therefore push their dates forward from now.
            notification.Time = DateTime.Now.AddMilliseconds(time);
            DebugLogs.D.Log("AlarmNotifications", string.Format("UPD {0}", notification));
            return -1;
        }

        IList<string> messages;
        if (!_messages.TryGetValue(type, out messages))
        {
            DebugLogs.D.LogWarning("AlarmNotifications", string.Format("No Messages for notification type {0}", type));
            return -1;
        }

        // With one key per type, as filled in Initialize, the index is always 0; longer arrays
        // would pick a key at random.
        var msgId = UnityEngine.Random.Range(0, messages.Count);
        var msg = Locale.Instance.GetString(messages[msgId]);
        if (string.IsNullOrEmpty(msg))
        {
            DebugLogs.D.LogWarning("AlarmNotifications", string.Format("Bad Message for notification type {0} index {1}", type, msgId));
            return -1;
        }

        if (!string.IsNullOrEmpty(objTitle))
        {
            // Replaces the {TITLE} placeholder with the object's title; without a title, the
            // placeholder text stays in the message.
            msg = msg.Replace("{TITLE}", objTitle);
        }

        notification = new NotificationData() { Type = type, Message = msg, Time = DateTime.Now.AddMilliseconds(time), ObjectId = objectId };
        notification.AlterName = PushNotificationToVertica.GetVerticaName(type);
        DebugLogs.D.Log("AlarmNotifications", string.Format("ADD {0}", notification));

        _curNotificatoins.Add(notification);
        // Warns only when the count reaches exactly 500; the list is cut to 499 at the next push.
        if (_curNotificatoins.Count == 500)
        {
            DebugLogs.D.LogWarning("AlarmNotifications", string.Format("Current notification count > {0}!", 500));
        }

        return ++_lastNotificationId;
    }

    public void ExternalPauseChanged(bool paused)
    {
        OnApplicationPause(paused);
    }

    /// <summary>
    /// Zero and negative delays pass through untouched so the caller can read them as a removal.
    /// </summary>
    private double CoerceTime(double time)
    {
        if (time <= 0)
        {
            return time;
        }

        // Only landing hours 0 to 8 trigger a shift, and the target is 09:00 on the date the
        // reminder would land.
        var now = DateTime.Now;
        var notificationTime = DateTime.Now.AddMilliseconds(time);
        if (notificationTime.Hour <= 23 && notificationTime.Hour >= 9)
        {
            return time;
        }

        // Measured from now. Example: at 00:30 a 30-minute delay lands at 01:00, and the result is
        // 8.5 hours, up to 09:00.
        return (notificationTime.Date.AddHours(9.0) - now).TotalMilliseconds;
    }

    private void GetNotificationPref()
    {
        _isNotificationsAvailable = PlayerPreferences.PushNotifications == 1;
    }

    private NotificationData GetNotification(NotificationType type, int objectId)
    {
        return _curNotificatoins.FirstOrDefault(i => i.Type == type && i.ObjectId == objectId);
    }

    private void PushValidNotifications()
    {
        //Do not send more than 1 notification of the same type in the last 2 hours
        var sentTypes = new Dictionary<NotificationType, DateTime>();
        var comparer = new TimeComparer();
        // Sort, reverse, take 499 and reverse back keeps the last 499 entries in comparer order,
        // and keeps them in that order for the loop below.
        _curNotificatoins.Sort(comparer);
        _curNotificatoins.Reverse();
        _curNotificatoins = _curNotificatoins.Take(499).ToList();
        _curNotificatoins.Reverse();

        foreach (var notification in _curNotificatoins)
        {
            if (_isNotificationsAvailable || notification.Type == NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE)
            {
                const int minOfflineTimeInHoursForModuleTypes = 1;
                // HABITAT_FULL must lie at least one hour (3,600,000 ms) ahead; every other type
                // only needs a fire time that is not in the past.
                double minOfflineTime = notification.Type == NotificationType.HABITAT_FULL
                    ? (minOfflineTimeInHoursForModuleTypes * 60 * 60 * 1000)
                    : 0;

                // be offline enough to sent notification
                if ((notification.Time - DateTime.Now).TotalMilliseconds >= minOfflineTime)
                {
                    DateTime prevNotificationTime;
                    if (!sentTypes.TryGetValue(notification.Type, out prevNotificationTime))
                    {
                        AddNotificationToServices(notification);
                        sentTypes.Add(notification.Type, notification.Time);
                        continue;
                    }
                    else
                    {
                        const int repeatNotificationsMinTimeInHours = 2;
                        // The gap is measured from the last sent entry of the same type. With
                        // entries in time order at 10:00, 11:30 and 12:10, only 10:00 and 12:10
                        // are sent.
                        if ((notification.Time - prevNotificationTime).TotalMilliseconds >= repeatNotificationsMinTimeInHours * 60 * 60 * 1000)
                        {
                            AddNotificationToServices(notification);
                            sentTypes[notification.Type] = notification.Time;
                            continue;
                        }
                    }
                }
            }

            // Every entry that was not sent reaches this line: the preference was off, it was too
            // soon, or it was too close to the last sent entry of its type.
            DebugLogs.D.Log("AlarmNotifications", string.Format("INVALID {0}", notification));
        }
    }

    private void AddNotificationToServices(NotificationData notification)
    {
        DebugLogs.D.Log("AlarmNotifications", string.Format("SEND {0}", notification));
        try
        {
            // If the hook throws, the list size and the subclass's diagnostics are logged, and the
            // loop moves on to the next entry.
            OnAddNotificationToServices(notification);
        }
        catch (Exception exp)
        {
            DebugLogs.D.Log("AlarmNotifications", string.Format("Notifications count = {0}", _curNotificatoins.Count));
            OnLoggError();
            DebugLogs.D.LogError("AlarmNotifications", exp, this);
        }
    }

    private void AddReferalMessage()
    {
        // Times are in milliseconds: 1 day for the regular referral, then 2, 3, 4, 6, 8, 14 and 30
        // days for the NONDISCONNECTABLE ones. Those use object ids 1 to 7, so all eight entries
        // coexist.
        MakeNotification(NotificationType.REFERAL_MESSAGE, 0, null, 1000 * 60 * 60 * 24);
        MakeNotification(NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE, 1, null, 1000 * 60 * 60 * 24 * 2);
        MakeNotification(NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE, 2, null, 1000 * 60 * 60 * 24 * 3);
        MakeNotification(NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE, 3, null, 1000 * 60 * 60 * 24 * 4);
        MakeNotification(NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE, 4, null, 1000 * 60 * 60 * 24 * 6);
        MakeNotification(NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE, 5, null, 1000 * 60 * 60 * 24 * 8);
        // Written as a double so that the 30-day value, 2,592,000,000 ms, does not overflow int
        // (maximum 2,147,483,647).
        MakeNotification(NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE, 6, null, 1000.0 * 60 * 60 * 24 * 14);
        MakeNotification(NotificationType.NONDISCONNECTABLE_REFERAL_MESSAGE, 7, null, 1000.0 * 60 * 60 * 24 * 30);
    }

    private void Awake()
    {
        GetNotificationPref();
        Initialize();
    }

    protected virtual void OnUnpause()
    {
    }

    protected virtual void OnInitializedPause()
    {
    }

    protected virtual void OnLoggError()
    {
    }

    /// <summary>
    /// Receives each reminder that passed filtering; the caller catches and logs any exception.
    /// </summary>
    protected abstract void OnAddNotificationToServices(NotificationData notification);

    public void OnGui()
    {
        if (_devPause)
        {
            if (GUILayout.Button("Unpause", new GUILayoutOption[0]))
            {
                _devPause = false;
                OnApplicationPause(_devPause);
            }
        }
        else if (GUILayout.Button("Pause", new GUILayoutOption[0]))
        {
            _devPause = true;
            OnApplicationPause(_devPause);
        }

        foreach (var notificationType in Enum.GetValues(typeof(NotificationType)))
        {
            if (GUILayout.Button("Send " + notificationType, new GUILayoutOption[0]))
            {
                // Uses object id 121 and a 5-second delay, then pushes at once as if paused. The
                // one-hour rule marks HABITAT_FULL as invalid, and NONE is rejected outright.
                MakeNotification((NotificationType)notificationType, 121, "TestObject", 5000);
                OnApplicationPause(true);
            }
        }
    }
}
