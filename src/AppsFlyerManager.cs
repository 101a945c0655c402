/*
 * Starts install tracking once through the Android Java bridge. It sets the key on the Java
 * tracking class, sends tracking with Unity's current activity, then disposes each Java handle.
 */
using System;
using UnityEngine;


public class AppsFlyerManager
{
	private static bool mInited = false;
	
	public static void Init()
	{
		if(mInited)
			return;
		
		try
		{
			AndroidJavaClass appsFlyerClass = new AndroidJavaClass("com.appsflyer.AppsFlyerLib");
			AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
			appsFlyerClass.CallStatic("setAppsFlyerKey", "YOUR_APPSFLYER_DEV_KEY");
			appsFlyerClass.CallStatic("sendTracking", currentActivity);
			currentActivity.Dispose();
			unityClass.Dispose();
			appsFlyerClass.Dispose();
		}
		catch (Exception e)
		{
			DebugLogs.D.LogException("PLUGIN", e);
		}
		
		// This is set after the try block, so a call that threw is still marked done and is not
		// attempted again.
		mInited = true;
	}
}
