/*
 * Android implementation of the device bridge: it answers identifier queries from the native
 * provider and the hardware info service.
 */
using GarsaTia;
using UnityEngine;

internal class DeviceBridgeAndroid : DeviceBridgeBase
{
	//----------------------------------DEVICE ID-------------------------------
	public override string AdvertisingId
    {
        get { return NativeAndroidProvider.AdvertisingId; }
    }
	
    public override void NotifyPluginBridgeEnabled()
    {
        // Calls a static Java method through the wrapper to switch on the native side of the
        // plugin bridge.
        AndroidJavaObjectWrapper.CallExternalStatic("com.dorralin.device.memory.DeviceMemoryActivity", "enable");
    }

    public override string Odin
    {
        get { return Container.Use<IHardwareInfo>().ReturnOdin(); }
    }

    public override string MacAdress
    {
        get { return Container.Use<IHardwareInfo>().ReturnMacAddress(); }
    }

    /// <summary>
    /// Unlike the iOS bridge, this fills the dictionary and calls the callback synchronously,
    /// before returning. The callback is also kept in OnIdentifiersAreReady. The AdvertisingId
    /// entry is set to an empty string rather than to the AdvertisingId property.
    /// </summary>
    public override void GetIdentifiers(System.Action<System.Collections.Generic.Dictionary<IdentifierType, string>> onIdentifiersAreReady)
    {
        OnIdentifiersAreReady = onIdentifiersAreReady;

        System.Collections.Generic.Dictionary<IdentifierType, string> identifiers
            = new System.Collections.Generic.Dictionary<IdentifierType, string>();

        identifiers[IdentifierType.Mac] = Container.Use<IHardwareInfo>().ReturnMacAddress();
        identifiers[IdentifierType.Odin] = Container.Use<IHardwareInfo>().ReturnOdin();
        identifiers[IdentifierType.OUDID] = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        identifiers[IdentifierType.AdvertisingId] = string.Empty;

        OnIdentifiersAreReady.Invoke(identifiers);
    }
}
