/*
 * Log levels as powers of two, from Exception at 1 to All at 16, with Development at zero.
 */
using System;
using UnityEngine;

namespace DebugLogs
{
    public enum LogLevel
    {
        All = 16,
        Debug = 8,
        Warn = 4,
        Error = 2,
        Exception = 1,
        Development = 0,
    }
}
