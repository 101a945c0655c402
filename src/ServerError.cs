/*
 * Server error codes: NONE is zero, the others run 1001 to 1006.
 */
using UnityEngine;

public enum ServerError
{
    NONE = 0,
    TASK_CANCELED = 1001,
    SERVER_REQUEST_FAILED = 1002,
    BUNDLE_DOWNLOAD_FAILED = 1003,
    SHARED_LOGIC_ERROR = 1004,
    HANDLE_SERVER_RESPONSE_COMMAND_ERROR = 1005,
    SERVER_CONFIG_INVALID = 1006,
}
