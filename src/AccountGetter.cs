using System;
using UnityEngine;

public class AccountGetter
{
#if UNITY_ANDROID
    private AndroidJavaClass mAccountManager;
    private AndroidJavaClass mUnityPlayer;
#endif

    public AccountGetter()
    {
#if UNITY_ANDROID
        try
        {
            mAccountManager = new AndroidJavaClass("android.accounts.AccountManager");
            mUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
        }
#endif
    }

    public string GetFirstAccount()
    {
#if UNITY_ANDROID
        try
        {
            AndroidJavaObject activity = mUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplication");
            AndroidJavaObject accMgr = mAccountManager.CallStatic<AndroidJavaObject>("get", context);
                
            AndroidJavaObject accountsByType = accMgr.Call<AndroidJavaObject>("getAccountsByType", "com.google");
                
            AndroidJavaObject[] accounts = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (accountsByType.GetRawObject ());

            if (accounts.Length > 0)
            {
                return accounts[0].Get<string>("name");
            }
        }
        catch (Exception e)
        {
            DebugLogs.D.LogException("PLUGIN", e);
        }
        
#endif
        return string.Empty;
    }
}
