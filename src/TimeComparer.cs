/*
 * Orders notification data by Time through its CompareTo, so sorting puts the smallest Time first.
 */
using System.Collections.Generic;

public class TimeComparer : IComparer<NotificationData>
{
    public int Compare(NotificationData x, NotificationData y)
    {
        return x.Time.CompareTo(y.Time);
    }
}
