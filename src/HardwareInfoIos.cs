/*
 * iOS hardware service: wake lock goes to IosInternal and the clipboard to PutStringIntoBuffer,
 * while device checks split SystemInfo.deviceModel into a family name and a leading number. The
 * rate-us flow schedules its next showing with a doubling day interval. It opens the App Store
 * page for the id chosen by build type, with a URL form picked by OS major version. RunFullTest
 * stops unsupported devices with a quitting dialog before it checks the internet.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core.Config;
using System.Text.RegularExpressions;
using UnityEngine;

public class HardwareInfoIos : HardwareInfoBase
{
    /// <summary>
    /// App Store ids per build type, read by OpenRateUsView; any build type not matched uses the HD
    /// id.
    /// </summary>
    private const string AppstoreApplicationId = "<APPSTORE_APP_ID>";
    private const string AppstoreApplicationIdHd = "<APPSTORE_APP_ID_HD>";
    private const string AppstoreApplicationIdIntHd = "<APPSTORE_APP_ID_INT_HD>";
    private const string AppstoreApplicationIdInt = "<APPSTORE_APP_ID_INT>";

	public HardwareInfoIos()
	{
	}

    public override void WakeLock()
    {
        IosInternal.WakeLock();
    }

    public override void WakeUnlock()
    {
        IosInternal.WakeUnlock();
    }

    public override void CopyToClipboard(string info)
    {
        PutStringIntoBuffer(info);
    }

    private void ShowRateUsDialogExt()
	{
	}

	public override void ShowRateUsDialog()
	{
		ShowRateUsDialogExt();

		// DateTimeToUnix is divided by 1000 to get seconds; the next date is now plus
		// DaysIntervalForRateUs days, and the interval then doubles, e.g. 3 days, then 6, then 12.
		int unixTimestamp = (int)(ToolHelper.DateTimeToUnix(System.DateTime.Now) / 1000);
		PlayerPreferences.DateForRateUsDialog = unixTimestamp + PlayerPreferences.DaysIntervalForRateUs * PlayerPreferences.UnixTimestampOfOneDay;
		PlayerPreferences.DaysIntervalForRateUs *= 2; 
	}

    public override bool IsLowDevice()
    {
        // Only the text before the first comma counts, e.g. "iPhone4,1" gives "iPhone4" and number
        // 4, which is low.
        string _deviceName = SystemInfo.deviceModel.Split(new[] { ',' })[0];
        int deviceMainNumber = GetNumberFromDeviceName(_deviceName);
        if (_deviceName.Contains("iPhone"))
        {
            if (deviceMainNumber == 3 || deviceMainNumber == 4)
                return true;
        }
        if (_deviceName.Contains("iPod"))
        {
            if (deviceMainNumber == 5)
                return true;
        }
        if (_deviceName.Contains("iPad"))
        {
            if (deviceMainNumber == 2)
                return true;
        }
        return false;
    }

    protected int GetNumberFromDeviceName(string _deviceName)
    {
        string ver = Regex.Match(_deviceName, @"\d+").Value;
        return int.Parse(ver);
    }

	public override void OpenRateUsView()
	{
        string appId;
        switch (Container.Use<IConfig>().BuildTypeId)
        {
            case BuildType.iOS:
                appId = AppstoreApplicationId;
                break;
            case BuildType.iOS_INT:
                appId = AppstoreApplicationIdInt;
                break;
            case BuildType.iOS_INT_HD:
                appId = AppstoreApplicationIdIntHd;
                break;
            default:
                appId = AppstoreApplicationIdHd;
                break;
        }
		// OperatingSystemVersion reparses the OS string on each test: below 6 gives an http review
		// link, exactly 6 an itms-apps review link, and 7 or more the short app link.
		if (OperatingSystemVersion < 6)
		{
			Application.OpenURL("http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + appId);
		}
		else if (OperatingSystemVersion == 6)
		{
			Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + appId);
		}
		else if (OperatingSystemVersion >= 7)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + appId);
		}
	}

	#region FullTest

	public override bool RunFullTest()
	{
		if (!HardwareIsSupported)
		{
			// The game quits once OK is pressed, and the method returns false without checking the
			// internet.
			Locator.DialogManager.ActionListener.ShowOkDialog(string.Empty, "Sorry, this device is not supported. The game will be closed.", "Ok", _okPressed => Application.Quit());
			return false;
		}
		return CheckInternetConnection();
	}

	private bool HardwareIsSupported
	{
		get
		{
			KeyValuePair<string, int> device = GetDeviceInfo();
			string deviceName = device.Key;
			int deviceNumber = device.Value;
			// Names are compared exactly, e.g. "iPhone2,1" gives "iPhone" and 2, which is
			// unsupported.
			if (deviceName == "iPhone" && deviceNumber < 3)
			{
				return false;
			}
			if (deviceName == "iPod" && deviceNumber < 5)
			{
				return false;
			}
			if (deviceName == "iPad" && deviceNumber < 2)
			{
				return false;
			}
			return true;
		}
	}

	private KeyValuePair<string, int> GetDeviceInfo()
	{
		string _deviceName = SystemInfo.deviceModel.Split(new[] { ',' })[0];
		string ver = Regex.Match(_deviceName, @"\d+").Value;
		// Splitting on each character of the number leaves the family name, e.g. "iPhone10" split
		// on '1' and '0' gives "iPhone".
		string deviceName = _deviceName.Split(ver.ToCharArray())[0];
		int deviceNumber = int.Parse(ver);
		return new KeyValuePair<string, int>(
			deviceName,
			deviceNumber);
	}

	#endregion
}
