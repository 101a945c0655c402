/*
 * Writes a development log line of message, heap usage in megabytes and extra parameters when a
 * memory profile type is set, then swaps the log to file after each entry.
 */
using System.Text;
using Garsatia.Core;
using UnityEngine;

public class DevelopmentLogger : ServiceBase
{
    public DevelopmentLogger() { }
    
    public void Log(string msg, params string[] _params)
    {
        if(Garsatia.Core.Config.MemoryProfileType.None == Use<IConfig>().ProfileType) return;

        var sb = new StringBuilder();
        // Each parameter is followed by a space, so Log("Load", "a", "b") ends in "a b ".
        foreach (var param in _params)
        {
            sb.Append(param);
            sb.Append(" ");
        }

        var finalMessage = string.Format("{0} \t {1} \t {2}", msg, ToolHelper.GetUsedMemoryMb(Use<IResourcesUsageUtility>().GetHeapAllocatedSize()), sb); 

        Use<ILoggerEx>().LogHandler(finalMessage,string.Empty, LogType.Log);

		Use<ILoggerEx>().SwapLogToFile();

    }


}
