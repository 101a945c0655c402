/*
 * Measures elapsed milliseconds between Start and End calls for named events, using
 * Environment.TickCount, through a lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeTracker
{
	private static volatile TimeTracker mInstance;
	
	private Dictionary<string, int> mTracking = new Dictionary<string, int>();
	
	public static TimeTracker Instance
    {
        get {
            if (mInstance == null) {
                mInstance = new TimeTracker();
            }
            return mInstance;
        }
    }
	
	private TimeTracker()
	{
	}
	
	public void Start(string _event)
	{
		// Starting an event that is already tracked logs it and restarts its timer.
		if(mTracking.ContainsKey(_event))
		{
			DebugLogs.D.Log("Common" , "time tacking event already exist:" + _event);
			mTracking[_event] = System.Environment.TickCount;
		}
		else
		{
			mTracking.Add(_event, System.Environment.TickCount);	
		}
	}
	
	public int End(string _event)
	{
		// An unknown or already ended event returns 0; End removes the entry, so each Start pairs
		// with one End.
		if(!mTracking.ContainsKey(_event))
		{
			DebugLogs.D.Log("Common" , "time tacking event doesn`t exist:" + _event);
			return 0;
		}
		
		int _trackingTime = System.Environment.TickCount - mTracking[_event];
		
		mTracking.Remove(_event);
		
		return _trackingTime;
	}
	
}
