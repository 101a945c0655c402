/// <summary>
/// Holds dotted class-name strings as compile-time constants, so callers share a single spelling of
/// each name. Because they are const, every value is copied into calling code at compile time, and
/// changing one only takes effect once those callers are rebuilt. The class has no state or
/// behaviour beyond these values.
/// </summary>
public class PluginServicesNames
{
    public const string ClipBoardUtil = "com.dorralin.dw.utils.ClipBoardUtil";
    public const string GooglePlayUtil = "com.dorralin.dw.utils.GooglePlayGameServiceUtil";
    public const string MemusageService = "com.dorralin.dw.utils.memory.MemoryUsageUtil";
    public const string StorageService = "com.dorralin.dw.utils.storage.StorageUsageUtil";
    public const string RedirectService = "com.dorralin.dw.utils.RedirectUtil";
    public const string SendMail = "com.dorralin.dw.utils.mail.SendMailUtil";
    public const string Dialogs = "com.dorralin.dw.utils.dialogs.DialogViewer";
    public const string PowerUtils = "com.dorralin.dw.utils.android.PowerUtil";
    public const string NetworkService = "com.dorralin.dw.utils.network.NetworkUtil";
    public const string RemoteNotificationsService = "com.dorralin.notifications.remote.RemoteNotificationServicesFacade";
    public const string LocalNotificationService = "com.dorralin.notifications.local.LocalNotification";
    public const string PlayGameServicePlugin = "com.prime31.PlayGameServicesPlugin";
    public const string PlayGameServiceExtention = "com.dorralin.googleplay.extention.PlayGameService";
    public const string AndroidIdUtil = "com.dorralin.dw.utils.android.AndroidIdUtil";
    public const string AmazonLogin = "com.dorralin.amazon.login.AmazonLogin";
    public const string AmazonAdm = "com.dorralin.amazon.adm.AmazonNotificationService";
    public const string DeviceMemory = "com.dorralin.device.memory.DeviceMemoryActivity";
    public const string PictureSave = "com.dorralin.dw.utils.PictureSaveUtil";
    public const string AmazonBroadcastReciever = "com.amazon.device.home.WidgetBroadcastReceiver";
}
