/*
 * Android reminder manager that turns each filtered reminder into a local alarm through the
 * alarm-service singleton. Resuming cancels all alarms. Pausing first snapshots the device's
 * active notifications, which the error hook logs together with the pending list. Scheduling
 * passes the reminder's Id, the message as ticker and subtitle, the app name as title, the
 * remaining milliseconds, and zero interval and remove delay. It does this only while the fire
 * time is still ahead.
 */
using System;
using System.Linq;
using UnityEngine;

public class NotificationManagerAndroid : NotificationManager
{
	private string[] _unclearedNotes;

    public NotificationManagerAndroid() { }

    protected override void OnUnpause()
    {
		AndroidAlarmNotificationService.Instance.CancelAllAlarms ();
    }

    protected override void OnInitializedPause()
    {
		_unclearedNotes = AndroidAlarmNotificationService.Instance.GetActiveNotifications();
    }

    protected override void OnLoggError()
    {
        foreach (var note in _curNotificatoins)
        {
            DebugLogs.D.Log("AlarmNotifications", string.Format("{0}; {1}; {2}; {3}", note.AlterName, note.Time, note.Type, note.ObjectId));
        }

        DebugLogs.D.Log("AlarmNotifications", string.Format("Notes on device count = {0} \n Notes : {1}", _unclearedNotes.Length, String.Join("; ", _unclearedNotes)));
    }

    protected override void OnAddNotificationToServices(NotificationData notification)
    {
        if (DateTime.Now < notification.Time)
        {
            var dif = notification.Time - DateTime.Now;
            AndroidAlarmNotificationService.Instance.ScheduleNotification(
				notification.Id, 
                notification.Message, 
                Container.Use<IConfig>().AppName, 
                notification.Message, 
				(long)dif.TotalMilliseconds,
                0, 
                0);
        }
    }
}
