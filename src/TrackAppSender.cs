/*
 * Reports app starts to mobile/track_app_start/ under AppURL, outside the collector path the base
 * builds. On each app_load outside combat, it decides whether this start counts as an install,
 * using the stored first-start timestamp and the first-session flag in PlayerPreferences. It then
 * asks the hardware service for device identifiers. The request is built inside that callback, so
 * Parameters is cleared and filled only when the identifiers arrive, and nothing is sent if they
 * come back null.
 */
using System;
using UnityEngine;

public class TrackAppSender : UserEventRequest
{
    /// <summary>
    /// Sent as client_uid. This class never assigns it, so it stays null unless something outside
    /// sets it.
    /// </summary>
    public static string VerticaSID;

    public TrackAppSender(IServiceContainer container)
        : base(container)
    {
        EndPoint = container.Use<IConfig>().AppURL + "mobile/track_app_start/";
    }

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        // Other event types, and app_load during combat, leave the stored flags untouched.
        if (evtType == UserEventType.app_load && !Locator.InCombat)
        {
            bool sendId = false;
            // Only params[0] is read. "True" or "false" parse case-insensitively, and a missing or
            // unparsable value leaves sendId false.
            if (@params.Length > 0)
            {
                bool sendIdBool;
                if (Boolean.TryParse(@params[0], out sendIdBool))
                {
                    sendId = sendIdBool;
                }
            }
                
            // An empty AppFirstStart means no start was ever recorded, so this call is treated as
            // the install run.
            if (string.IsNullOrEmpty(PlayerPreferences.AppFirstStart))
            {
                VeryFirstStart(sendId);
            }
            else
            {
                // The first app_load after the install run clears the flag either way. It reports
                // install=true only when it carries sendId, and install=false otherwise.
                if (PlayerPreferences.IsFirstStartSession)
                {
                    if (!sendId)
                    {
                        PlayerPreferences.IsFirstStartSession = false;
                        TrackAppStart(false, PlayerPreferences.AppFirstStart, sendId);
                    }
                    else
                    {
                        TrackAppStart(true, PlayerPreferences.AppFirstStart, sendId);
                        PlayerPreferences.IsFirstStartSession = false;
                    }
                }
                else
                {
                    TrackAppStart(false, PlayerPreferences.AppFirstStart, sendId);
                }
            }
        }
    }

    private void VeryFirstStart(bool sendId)
    {
        PlayerPreferences.IsFirstStartSession = true;

        DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0);
        // This is milliseconds since 1970 on the local clock, because DateTime.Now is local time.
        // Ticks are 100 ns, so a difference of 1,000,000,000 ticks gives 100,000.
        long currentTimeMillis = (DateTime.Now.Ticks - Jan1st1970.Ticks) / TimeSpan.TicksPerMillisecond;
        // Stored before sending, so later calls see a non-empty value and take the non-install
        // branches.
        PlayerPreferences.AppFirstStart = currentTimeMillis.ToString();

        TrackAppStart(true, PlayerPreferences.AppFirstStart, sendId);
    }

    private void TrackAppStart(bool isFirstStart, string installedAt, bool sendId)
    {
        // Everything below runs in the callback given to GetIdentifiers, and Parameters is cleared
        // there rather than before the call.
        _container.Use<IHardwareInfo>().GetIdentifiers(dictionary => 
        {
            if(!ReferenceEquals(dictionary, null))
            {
                string kt_key = _container.Use<IConfig>().VerticaKey;

                Parameters.Clear();
                Parameters.Add("odin", dictionary[IdentifierType.Odin]);
                Parameters.Add("oudid", dictionary[IdentifierType.OUDID]);
                string advertisingId = dictionary[IdentifierType.AdvertisingId];
                if (!string.IsNullOrEmpty(advertisingId))
                {
                    Parameters.Add("advertising_id", advertisingId);
                }
                Parameters.Add("mac", dictionary[IdentifierType.Mac]);
                Parameters.Add("android_id", NativeAndroidProvider.AndroidDeviceId);
                Parameters.Add("user_id", _container.Use<IConfig>().UserHybridId);
                Parameters.Add("install", isFirstStart.ToString().ToLower());
                Parameters.Add("device_id", SystemInfo.deviceUniqueIdentifier);
                Parameters.Add("device_model", SystemInfo.deviceModel);

                // Both Android types give android, iOS and iOS_INT give ios, and the HD types give
                // hd. Amazon gives amazon, both Wp types give wp, and any other type, Web
                // included, gives ios.
                if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Android)
                {
                    Parameters.Add("platform", "android");

                    if (!string.IsNullOrEmpty(NativeAndroidProvider.AdvertisingId))
                    {
                        // If advertising_id was already added above, NameValueCollection.Add
                        // appends instead of replacing, and the URL then carries both values
                        // joined by a comma.
                        Parameters.Add("advertising_id", NativeAndroidProvider.AdvertisingId);
                    }
                }
                else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Android_INT)
                {
                    Parameters.Add("platform", "android");

                    if (!string.IsNullOrEmpty(NativeAndroidProvider.AdvertisingId))
                    {
                        Parameters.Add("advertising_id", NativeAndroidProvider.AdvertisingId);
                    }
                }
                else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS)
                {
                    Parameters.Add("platform", "ios");
                }
                else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOSHD)
                {
                    Parameters.Add("platform", "hd");
                }
                else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS_INT)
                {
                    Parameters.Add("platform", "ios");
                }
                else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS_INT_HD)
                {
                    Parameters.Add("platform", "hd");
                }
                else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Amazon)
                {
                    Parameters.Add("platform", "amazon");
                }
                else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp)
                {
                    Parameters.Add("platform", "wp");
                }
                else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp_INT)
                {
                    Parameters.Add("platform", "wp");
                }
                else
                {
                    Parameters.Add("platform", "ios");
                }

                Parameters.Add("build", _container.Use<IConfig>().BuildNumber);
                
                // These build types report the DragonsWorld app name; all others report
                // GarsaTia.
                if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS_INT ||
                       _container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS_INT_HD ||
                       _container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Android_INT ||
                       _container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Amazon ||
                    _container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp_INT)
                {
                    Parameters.Add("app", "DragonsWorld");
                }
                else
                {
                    Parameters.Add("app", "GarsaTia");
                }

                Parameters.Add("install_at", installedAt);

                // The user hash, kt_key, push token and UTC offset are included only when sendId
                // is true. tz is in hours, so a +5:30 offset is sent as 5.5.
                if (sendId)
                {
                    var timeZone = UWP.Tools.GetUTCOffset(DateTime.Now);
                    Parameters.Add("s", GetUserId());//user ID
                    Parameters.Add("kt_key", kt_key);//KT app key
                    Parameters.Add("push_token", PlayerPreferences.PushNotificationsToken);
                    Parameters.Add("tz", timeZone.TotalHours.ToString());
                }

                string network = string.Empty;
                // Carrier data maps to 3g, local area network to wf, and any other reachability,
                // including none, to na.
                switch (Application.internetReachability)
                {
                    case NetworkReachability.ReachableViaCarrierDataNetwork:
                        network = "3g";
                        break;
                    case NetworkReachability.ReachableViaLocalAreaNetwork:
                        network = "wf";
                        break;
                    default:
                        network = "na";
                        break;
                }
                Parameters.Add("net", network);
                Parameters.Add("os", _container.Use<IHardwareInfo>().OperatingSystemExtendedVersion);

                // dloc is the device language shortcut in upper case, while gloc is the stored
                // game language exactly as saved.
                string dLoc = Locale.GetSystemLanguageShortcut().ToUpper();
                Parameters.Add("dloc", dLoc);
                string gLoc = PlayerPreferences.LanguageShortcut;
                Parameters.Add("gloc", gLoc);

                string clientUid = VerticaSID;
                Parameters.Add("client_uid", clientUid);

                PlayerPreferences.LogSavedDeviceSpecificIdentifiers();

                // Receives Parameters before SendRequest adds the direct entry.
                PlayerPreferences.SaveDeviceSpecificIdentifiers(Parameters);

                SendRequest();
            }
        });
    }
}
