/*
 * Initializes a Java tracking manager with the Android application context taken from Unity's
 * current activity. It is skipped in the editor, and a Java exception is logged instead of thrown.
 */
using System;
using UnityEngine;


public class FiksuManager
{
	private static bool mInited = false;
	
	public static void Init()
	{
		if(!Application.isEditor && !mInited)
		{
			try
			{
				AndroidJavaClass fiksuClass = new AndroidJavaClass("com.fiksu.asotracking.FiksuTrackingManager");
				
				AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject app = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject appContext = app.Call<AndroidJavaObject>("getApplication", new object[0]);
				
				fiksuClass.CallStatic("initialize",appContext);
				fiksuClass.Dispose();
				appContext.Dispose();
				app.Dispose();
				unityClass.Dispose();
			}
			catch (Exception e)
			{
				DebugLogs.D.LogException("PLUGIN", e);
			}
		}
		
		// This is set on every call, including editor runs and failed attempts, so later calls do
		// nothing.
		mInited = true;
	}
}
