/*
 * Reports device and operating system facts parsed from Unity's SystemInfo and network
 * reachability, and gates startup on internet access. The constructor enforces a single instance,
 * which Instance exposes. When CheckInternetConnection finds no connection, it shows an OK dialog
 * whose close raises ApplicationNeedReload(true), while returning false at once.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class HardwareManager : ServiceBase, IHardwareManager
{
    #region Singleton
    static private HardwareManager _instance = null;

    public HardwareManager()
    {
        // A second construction throws, and Instance keeps pointing at the first object.
        if (_instance != null)
        {
            throw new Exception("Singletone must be single");
        }
        _instance = this;
    }

    static public HardwareManager Instance
    {
        get { return _instance; }
    }

    #endregion
    
    public event Action<bool> ApplicationNeedReload;

    #region HardwareManager_MembersProperties

    public string OperatingSystemExtendedVersion
    {
        get
        {          
            string version = string.Empty;
            try
            {
                // Takes the first digit run with any following dots and digits, so "Android OS
                // 9.1.2 / API-28" gives "9.1.2". A string with no digit gives "0", and an
                // exception gives the empty string.
                Regex rx = new Regex(@"\d(\.|\d)*");
                Match match = rx.Match(SystemInfo.operatingSystem);
                if (match.Success && match.Length > 0)
                {
                    return match.Value;
                }
                return "0";              
            }
            catch (System.Exception)
            {
               //WA unknown version of android 
                
            }
            return version;
        }
    }

    private int GetNumberFromDeviceName(string _deviceName)
    {
        string numberString = Regex.Match(_deviceName, @"\d+").Value;
        return int.Parse(numberString);
    }

    public bool IsLowDevice
    {
        get
        {
            return this.Use<IHardwareInfo>().IsLowDevice();
        }           
    }

    public int OperatingSystemVersion
    {
        get
        {
            // Only the first digit run counts, so "iOS 14.2" gives 14, and a string with no digits
            // gives 0.
            var digitRuns = Regex.Matches(SystemInfo.operatingSystem, @"\d+");
            return digitRuns.Count==0? 0 : int.Parse(digitRuns[0].Value);
        }
    }

    public bool IsConnectedToTheInternet
    { 
    	get
    	{
            bool carrierConnection = Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
            bool wifiConnection = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
			
            // Counts either carrier data or local area network reachability as connected.
            return (carrierConnection || wifiConnection);
        }
    
    }

    private bool HardwareIsSupported
    {
        get
        {
            var deviceInfo = GetDeviceInfo();
            var productName = deviceInfo.Key;
            var productVersion = deviceInfo.Value;
            // Thresholds apply per product family; any other name, or a version at or above its
            // threshold, is treated as supported.
            if (productName == "iPhone" && productVersion < 3)
                return false; //iPhone 3 and lesser
            if (productName == "iPod" && productVersion < 5)
                return false; //iPod 4 not supported any more
            if (productName == "iPad" && productVersion < 2)
                return false; //iPad 2 not supported any more
            return true;
        }
    }

    private KeyValuePair<string, int> GetDeviceInfo()
    {
        // "iPhone5,2" becomes "iPhone5", whose digit run "5" is the version, and splitting on
        // those digit characters leaves the name "iPhone".
        string editedDeviceModel = SystemInfo.deviceModel.Split(',')[0]; //dropping model version
        string productVersionString = Regex.Match(editedDeviceModel, @"\d+").Value;
        string productName = editedDeviceModel.Split(productVersionString.ToCharArray())[0];
        int productVersion = int.Parse(productVersionString);
        return new KeyValuePair<string, int>(productName, productVersion);
    }

    #endregion Constructor

    /// <summary>
    /// Checking internet semaphore
    /// </summary>
    /// <returns>True when internet is okay</returns>
    public bool CheckInternetConnection()
    {
        // Returns false without waiting for the dialog; the reload event fires only after the user
        // closes it.
        if (!IsConnectedToTheInternet)
        {
            Locator.DialogManager.ActionListener.ShowOkDialog(string.Empty, "Internet connection error",
                "Ok",
                (_okPressed) =>
                {
                    InvokeApplicationNeedReload();
                });
            return false;
        }
        return true;
    }

    private void InvokeApplicationNeedReload()
    {
        // With no subscribers, the dialog closes and nothing reloads.
        if (ApplicationNeedReload != null)
        {
            DebugLogs.D.Log("Loading",
                "Reloading app from HardwareManager");
            ApplicationNeedReload(true);
        }
    }

    public bool RunFullTest()
    {
        // The full test is only the internet check, including its dialog when offline.
        return CheckInternetConnection();
    }
}
