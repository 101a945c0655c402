/// <summary>
/// Resource loading settings and results: error handling mode, priority, retry count preset, error
/// code with NONE as zero, and remote provider.
/// </summary>
public enum ResourcesErrorHandlingType
{
	Manual,
	Auto
}


public enum ResourcesPriority
{
    Low,
    Normal,
    Major,
    Critical
}

public enum ResourcesRetryCountType
{
    Low,
    Normal,
    High,
    SystemInit,
    SystemBatch,
    SystemVertica,
}

public enum LoaderErrorCode
{
    NONE = 0,
    UNSPECIFIED,
    TIMEOUT,
    CRC_MISMATCH,
    INVALID_BUNDLE,
    NULL_BUNDLE,
}

public enum RemoteResourcesProvider
{
	WWWUnity,
	Uniweb
}
