/*
 * Shows a millisecond duration on up to three label pairs, using the largest unit present: hours,
 * else minutes, else seconds. If the next smaller unit has a nonzero remainder and the second pair
 * is assigned, the main value goes to the second pair and the remainder to the third. In that case
 * the first pair is disabled. Otherwise the first pair shows a single value and the other two
 * pairs are disabled. Unit words come from Locale keys.
 */
using System;
using UnityEngine;

public class TimeElementMediator : MonoBehaviour 
{
    #region Variables

    #region Inspector

    [SerializeField] private UILabel mLabel;
    [SerializeField] private UILabel mTime;

    [SerializeField] private UILabel mLabel1;
    [SerializeField] private UILabel mTime1;

    [SerializeField] private UILabel mLabel2;
    [SerializeField] private UILabel mTime2;

    #endregion

    #endregion

    #region Methods

    public void Init(long _timestamp)
    {
        // The value is read as a duration in milliseconds, not as a point in time.
        TimeSpan ts = TimeSpan.FromMilliseconds(_timestamp);

        // These totals are truncated; for 5,400,000 ms, hof is 1, minOf is 90 and secOf is 5400.
        int hof = (int)ts.TotalHours;
        int minOf = (int)ts.TotalMinutes;
        int secOf = (int)ts.TotalSeconds;

        if (hof > 0)
        {
            // This is the remainder after whole hours; for 1 h 30 min it gives 90 minus 60, which
            // is 30 minutes.
            int minutes = (int)ts.Subtract(new TimeSpan(hof, 0, 0)).TotalMinutes;
            bool minutesPresent = minutes != 0 && mTime1 != null && mLabel1 != null;
            (minutesPresent ? mTime1 : mTime).text = hof.ToString();
            (minutesPresent ? mLabel1 : mLabel).text = minutesPresent ? string.Format(Locale.Instance.GetString("hour_time"), string.Empty).TrimStart(' ') : Locale.Instance.GetString("hours_stamp");
             
            if (minutesPresent)
            {
                // Passing true hides the first pair, leaving the second and third pairs visible.
                DisableLabels(true);
                mTime2.text = minutes.ToString();
                // The template is formatted with an empty argument and the leading space is
                // trimmed, so the label shows the template's text without the number.
                mLabel2.text = string.Format(Locale.Instance.GetString("min_time"), string.Empty).TrimStart(' ');
            }
            else
            {
                DisableLabels();
            }

            return;
        }

        if (minOf > 0)
        {
            // For 150 seconds, minOf is 2 and the remainder is 30 seconds.
            int seconds = (int)ts.Subtract(new TimeSpan(0, minOf, 0)).TotalSeconds;
            bool secondsPresent = seconds != 0 && mTime1 != null && mLabel1 != null;
            (secondsPresent ? mTime1 : mTime).text = minOf.ToString();
            (secondsPresent ? mLabel1 : mLabel).text = secondsPresent ? string.Format(Locale.Instance.GetString("min_time"), string.Empty).TrimStart(' ') : Locale.Instance.GetString("mins_stamp");
            
            if (secondsPresent)
            {
                DisableLabels(true);
                mTime2.text = seconds.ToString();
                mLabel2.text = string.Format(Locale.Instance.GetString("second_time"), string.Empty).TrimStart(' ');
            }
            else
            {
                DisableLabels();
            }

            return;
        }

        // Under one second, or for a negative timestamp, secOf is not positive and no label is
        // changed.
        if (secOf > 0)
        {
            mTime.text = secOf.ToString();
            mLabel.text = Locale.Instance.GetString("secs_stamp");
            DisableLabels();
        }
    }

    private void DisableLabels(bool _single = false)
    {
        if (_single)
        {
            if (mTime != null)
            {
                mTime.enabled = false;
            }
            if (mLabel != null)
            {
                mLabel.enabled = false;
            }
        }
        else
        {
            if (mTime1 != null)
            {
                mTime1.enabled = false;
            }
            if (mLabel1 != null)
            {
                mLabel1.enabled = false;
            }
            if (mTime2 != null)
            {
                mTime2.enabled = false;
            }
            if (mLabel2 != null)
            {
                mLabel2.enabled = false;
            }
        }
    }

    #endregion
}
