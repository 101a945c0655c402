/*
 * Build and run configuration enums. BuildType and RunPlatform are Flags sets combined with OR and
 * tested with AND; the other enums are single choices whose zero value is the off or default case.
 */
using System;

namespace Garsatia.Core.Config
{
    [Flags]
    public enum BuildType
    {
        iOS = 1 << 0,
        iOSHD = 1 << 1,
        Android = 1 << 3,
        Amazon = 1 << 4,
        Web = 1 << 5,
        iOS_INT = 1 << 6,
        iOS_INT_HD = 1 << 7,
        Android_INT = 1 << 8,
        Wp = 1 << 9,
        Wp_INT = 1 << 10,

        /// <summary>
        /// Mobile is every BuildType bit except Web, so (type &amp; Mobile) != 0 is true for
        /// Android (8) and false for Web (32).
        /// </summary>
        Mobile = iOS | iOSHD | Android | Amazon | iOS_INT | iOS_INT_HD | Android_INT | Wp | Wp_INT
    }

    public enum CrashOnStartType
    {
        Disabled = 0,

        NativeBeforeInit = 1,
        NativeAfterInit = 2,

        Managed = 3,

        Memory = 4
    }

    public enum MemoryProfileType
    {
        None = 0,

        Short = 1,
        Full = 2
    }

    public enum ResourceLoaderType
    {
        CDN = 0,
        LOCAL,
    }

    [System.Flags]
    public enum RunPlatform
    {
        Develop = 1 << 0,
        Android = 1 << 1,
        iOS = 1 << 2,
        Amazon = 1 << 3,
        Web = 1 << 4,
        Wp = 1 << 5,
        All = Develop | Android | iOS | Amazon | Web | Wp
    }

    public enum TestLogMessageType
    {
        Disabled = 0,
        LogWarning,
        LogError,
        LogException,
        ThrowNewException,
    }
}
