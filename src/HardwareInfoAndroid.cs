/*
 * Android hardware service that reaches device functions through AndroidJavaObjectWrapper calls
 * into Java classes. The MAC address is read from the Wi-Fi connection info and cached once it is
 * non-empty. Device identifiers are gathered synchronously into one dictionary, and the OS version
 * is the first number sequence in SystemInfo.operatingSystem.
 */
using GarsaTia;
using System;
using System.Collections.Generic;

public class HardwareInfoAndroid : HardwareInfoBase
{
    public HardwareInfoAndroid()
	{
	}

	public override void WakeLock()
	{
		AndroidJavaObjectWrapper.CallExternalStatic("com.dorralin.dw.utils.android.PowerUtil", "WakeLock");
	}

	public override void WakeUnlock()
	{
		AndroidJavaObjectWrapper.CallExternalStatic("com.dorralin.dw.utils.android.PowerUtil", "WakeUnlock");
	}

	public override string ReturnMacAddress()
	{
		// The cache only holds a non-empty result, so an empty reading is retried on the next
		// call.
		if (!string.IsNullOrEmpty(_macAddress))
		{
			return _macAddress;
		}
		AndroidJavaObjectWrapper unityPlayer = AndroidJavaObjectWrapper.GetStatic<AndroidJavaObjectWrapper>("com.unity3d.player.UnityPlayer", "currentActivity");
		AndroidJavaObjectWrapper wifiManager = unityPlayer.Call<AndroidJavaObjectWrapper>("getSystemService", "wifi");
		AndroidJavaObjectWrapper wifiInfo = wifiManager.Call<AndroidJavaObjectWrapper>("getConnectionInfo");
		_macAddress = wifiInfo.Call<string>("getMacAddress");
		wifiManager.Dispose();
		unityPlayer.Dispose();
        // When Wi-Fi gives no address, a fixed default string is returned and _macAddress stays
        // empty.
        if (string.IsNullOrEmpty(_macAddress))
        {
            DebugLogs.D.LogWarning("PlugIn", "WiFi disabled. Return default mac-address");
            return "02:00:00:00:00:00";
        }
		return _macAddress;
	}

	public override string ReturnOdin()
	{
		return AndroidJavaObjectWrapper.CallStatic<string>("com.dorralin.dw.utils.android.AndroidIdUtil", "getODIN");
	}

	public override void CopyToClipboard(string info)
	{
		AndroidJavaObjectWrapper clipBoardUtil = new AndroidJavaObjectWrapper("com.dorralin.dw.utils.ClipBoardUtil");
		clipBoardUtil.Call("Copy", info);
		clipBoardUtil.Dispose();
	}

	public override void SetSceneLoadedFlag()
	{
		NativeAndroidProvider.SetSceneLoadedFlag();
	}

	public override string AdvertisingId
	{
		get { return NativeAndroidProvider.AdvertisingId; }
	}

	public override void NotifyPluginBridgeEnabled()
	{
		AndroidJavaObjectWrapper.CallExternalStatic("com.dorralin.device.memory.DeviceMemoryActivity", "enable");
	}

	public override string Odin
	{
		get { return ReturnOdin(); }
	}

	public override string MacAdress
	{
		get { return ReturnMacAddress(); }
	}

	public override void GetIdentifiers(Action<System.Collections.Generic.Dictionary<IdentifierType,string>> onIdentifiersAreReady)
	{
		// Also stored in the base field, so a later IdentifiersReturn from native code calls the
		// same callback.
		OnIdentifiersAreReady = onIdentifiersAreReady;

		Dictionary<IdentifierType, string> identifiers = new Dictionary<IdentifierType, string>();
		identifiers[IdentifierType.Mac] = ReturnMacAddress();
		identifiers[IdentifierType.Odin] = ReturnOdin();
		identifiers[IdentifierType.OUDID] = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		// The dictionary is filled synchronously, so the callback runs before this method returns,
		// with AdvertisingId left empty.
		identifiers[IdentifierType.AdvertisingId] = string.Empty;
		
			
		OnIdentifiersAreReady(identifiers);
	}

	public override string OperatingSystemExtendedVersion
	{
		get
		{
			string version = string.Empty;
			try
			{
				// Matches a digit followed by any run of digits and dots, e.g. "Android OS 8.1.0 /
				// API-27" gives "8.1.0"; no match gives "0" and an exception gives the empty
				// string.
				System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\d(\.|\d)*");
				System.Text.RegularExpressions.Match match = regex.Match(UnityEngine.SystemInfo.operatingSystem);
				if (match.Success && match.Length > 0) return match.Value;
				return "0";
			}
			catch (System.Exception) { }
			return version;
		}
	}
}
