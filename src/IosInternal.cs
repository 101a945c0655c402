using System.Runtime.CompilerServices;

public static class IosInternal
{
    public static void WakeLock()
    {
        DebugLogs.D.Log("Not implementd", "WakeLock");
    }

    public static void WakeUnlock()
    {
        DebugLogs.D.Log("Not implementd", "WakeUnlock");
    }

    public static double getUsedMemory()
    {
        DebugLogs.D.Log("Not implementd", "WakeUnlock");
        // Always 0, so IosResourceUsageUtilty reports a heap size of zero.
        return 0;
    }

    public static void _openGarsaTiaPage()
    {
        DebugLogs.D.Log("Not implementd", "WakeUnlock");
    }

    public static void _sendSupportLetterWithAttachment(string _message, string _title, string _sendTo, string _attachmentFilePath)
    {
        DebugLogs.D.Log("Not implementd", "WakeUnlock");
    }

    public static void _crashWithUncaughtException()
    {
        DebugLogs.D.Log("Not implementd", "WakeUnlock");
    }

    public static void _resetAchievements()
    {
        DebugLogs.D.Log("Not implementd", "WakeUnlock");
    }

}
