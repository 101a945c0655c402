/*
 * iOS implementation of the device bridge: each device operation is forwarded to a native function
 * linked into the app. Identifiers, clipboard, alerts, the rate-us and notification dialogs, cache
 * clearing and the check for the Facebook app all go through the extern declarations.
 * OpenRateUsView is the one part that does its own work. It maps the configured build type to a
 * store application id and opens a store review page, choosing the link format by OS major
 * version.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System;

internal class DeviceBridgeIos : DeviceBridgeBase
{
	/// <summary>
	/// These four ids are used only by OpenRateUsView, one for each build type it recognises.
	/// </summary>
	private const string AppstoreApplicationId = "APPSTORE_APP_ID";
    private const string AppstoreApplicationIdHd = "APPSTORE_APP_ID_HD";
    private const string AppstoreApplicationIdIntHd = "APPSTORE_APP_ID_INT_HD";
    private const string AppstoreApplicationIdInt = "APPSTORE_APP_ID_INT";
    
    #region DllImports
    /// <summary>
    /// "__Internal" binds these functions to native code statically linked into the iOS binary, not
    /// to a separately loaded library.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_clearCachedData")]
    public static extern bool _clearCachedData();

    [DllImport("__Internal", EntryPoint = "_facebookAppInstalled")]
    public static extern bool _facebookAppInstalled();

    [DllImport("__Internal", EntryPoint = "_showAlert")]
    public static extern void _showAlert(string title, string message, string yesButtonText, string noButtonText, IosDialogType type);

    [DllImport("__Internal", EntryPoint = "_getIdentifiers")]
    public static extern void _getIdentifiers();
    
    [DllImport("__Internal", EntryPoint = "_returnOdin")]
    public static extern string _returnOdin();
    
    [DllImport("__Internal", EntryPoint = "_returnIdfa")]
    public static extern string _returnIdfa();

    [DllImport("__Internal", EntryPoint = "_returnMac")]
    public static extern string _returnMac();
    
    [DllImport("__Internal", EntryPoint = "_showNotificationsDialog")]
    public static extern void _showNotificationsDialog();
    
    [DllImport("__Internal", EntryPoint = "_copyToBuffer")]
    public static extern void _copyToBuffer(string inputString);

    [DllImport("__Internal", EntryPoint = "_showRateUsDialog")]
    public static extern void _showRateUsDialog(string title, string message, string okButtonText, string laterButtonText, string neverText);
    #endregion

    //----------------------------------DEVICE ID-------------------------------
    public override string AdvertisingId
    {
        get
        {
            // Reading this makes a fresh native call each time, through Idfa.
            return Idfa;
        }
    }

    public override string Odin
    {
        get
        {
            return _returnOdin();
        }
    }

    public override string Idfa
    {
        get
        {
            return _returnIdfa();
        }
    }

    public override string MacAdress
    {
        get 
        {
            return _returnMac();
        }
    }

    public override void ShowRateUsDialog()
	{
		// All five texts are looked up through Locale at call time, so they follow the current
		// language.
		_showRateUsDialog(
            Locale.Instance.GetString("rate_us_dialog_title"),
            Locale.Instance.GetString("rate_us_dialog_message"),
            Locale.Instance.GetString("rate_us_dialog_ok"),
            Locale.Instance.GetString("rate_us_dialog_later"),
            Locale.Instance.GetString("rate_us_dialog_never")
        );
	}

    public override void PutStringIntoBuffer(string inputString)
    {
        _copyToBuffer(inputString);
    }

    /// <summary>
    /// Only stores the callback and starts the native request. This method never invokes
    /// OnIdentifiersAreReady itself, so the results arrive through whatever later calls it.
    /// </summary>
    public override void GetIdentifiers(Action<Dictionary<IdentifierType, string>> onIdentifiersAreReady)
    {
        OnIdentifiersAreReady = onIdentifiersAreReady;
        _getIdentifiers();
    }

    #region Notifications

    public override void ShowNotificationDialog()
    {
        _showNotificationsDialog();
    }

    #endregion
    
    public override void ClearDeviceCache()
    {
        // The bool returned by the native call is discarded.
        _clearCachedData();
    }
    
    //------------------------FACEBOOK-----------------------------------
    public override bool FacebookAppInstalled
    {
        get
        {
            return _facebookAppInstalled();
        }
    }
    
    //-----------------------RATE US ACTION ---------------------------------------
    public override void OpenRateUsView()
    {
        string appstoreId;
        // Any build type not listed here falls back to the HD id.
        switch(Container.Use<IConfig>().BuildTypeId)
        {
            case Garsatia.Core.Config.BuildType.iOS:
                appstoreId = AppstoreApplicationId;
                break;
            case Garsatia.Core.Config.BuildType.iOS_INT:
                appstoreId = AppstoreApplicationIdInt;
                break;
            case Garsatia.Core.Config.BuildType.iOS_INT_HD:
                appstoreId = AppstoreApplicationIdIntHd;
                break;
            default:
                appstoreId = AppstoreApplicationIdHd;
                break;
        }

        // Versions below 6 use the older review page link. Version 6 exactly uses the same page
        // through the store app scheme. Version 7 and later open the app page by id.
        if (HardwareManager.Instance.OperatingSystemVersion < 6)
        {
            Application.OpenURL("http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + appstoreId);
        }
        else if (HardwareManager.Instance.OperatingSystemVersion == 6)
        {
            Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + appstoreId);
        }
        else if (HardwareManager.Instance.OperatingSystemVersion >= 7)
        {
            Application.OpenURL("itms-apps://itunes.apple.com/app/id" + appstoreId);
        }
    }
    
    public override void ShowAlert(string title, string message, string yesButtonText, string noButtonText, IosDialogType type)
    {
        _showAlert(title, message, yesButtonText, noButtonText, type);
    }
}
