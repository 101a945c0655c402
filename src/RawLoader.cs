/*
 * A loader that accepts any response without parsing it, leaves the body available through Bytes
 * or RawData, and writes no send or receive log.
 */
using DebugLogs;

public class RawLoader : RequestLoader
{
    #region Public member functions

    public RawLoader()
    {
    }

    #endregion

    #region Protected member functions

    protected override bool Parse()
    {
        return true;
    }

    protected override void PrintLoadDebug()
    {
    }

    protected override void PrintLoadedDebug()
    {
    }

    #endregion
}
