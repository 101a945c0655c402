/*
 * Sits on a dialog's GameObject and ticks once a second until an expiry time. Create adds the
 * watcher or reuses one already there, and Init sets the deadline. Update passes the current time
 * to the update callback; once the deadline passes, it destroys the watcher and calls the finish
 * callback. Destroying the watcher closes the monitored dialog if it is still open.
 */
using System;
using UnityEngine;

public class SpeedUpWatcher : MonoBehaviour
{

  public delegate void Callback(SpeedupTime _time);
  private ViewBase mMonitoredDialog;
  private double mDelayer;
  private SpeedupTime mTime;

  private Callback mUpdateCallback;
  private Action mFinish;

  void OnDestroy()
  {
    if (mMonitoredDialog != null && !mMonitoredDialog.IsDisposed)
    {
      mMonitoredDialog.Close();
      mMonitoredDialog = null;
    }
  }
    
  void Update()
  {
    var now = TimeProvider.Instance.GetTime();
    // mDelayer starts at zero, so the first tick, run from Start, fires at once. After that, ticks
    // are 1000 apart in TimeProvider's units, the same milliseconds Expire is built from.
    if (now - mDelayer < 1000)
      return;

    mDelayer = now;
    mTime.Current = now;
    if (mUpdateCallback != null)
      mUpdateCallback(mTime);

    if (mTime.Expire <= now)
    {
      OnTimeIsUp();
      if (mFinish != null)
        mFinish();
    }
  }

  private void Init(TimeSpan _time, ViewBase _monitoredDialog, Callback _updateCallback = null, Action _finish = null)
  {
    mMonitoredDialog = _monitoredDialog;
    mUpdateCallback = _updateCallback;
    mFinish = _finish;
    mTime = new SpeedupTime();
    mTime.Expire = TimeProvider.Instance.GetTime() + _time.TotalMilliseconds;
  }

  private void OnTimeIsUp()
  {
    Destroy(this);
  }

  void Start()
  {
    Update();
  }

  public static void Create(TimeSpan _time, ViewBase _monitoredDialog, Callback _updateCallback = null, Action _finish = null)
  {
    var w = _monitoredDialog.gameObject.GetComponent<SpeedUpWatcher>();
    if(w == null)
      w = _monitoredDialog.gameObject.AddComponent<SpeedUpWatcher>();
    w.Init(_time, _monitoredDialog, _updateCallback, _finish);
  }
}
