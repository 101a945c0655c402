// Stand-in for the JavaScriptCore native binding (the native engine is not available): only the call that
// CrashGenerator makes. A null context and value crash the real engine; here they fail the same call.
using System;

public static class JSCore
{
	public static bool JSValueToBoolean(IntPtr ctx, IntPtr value)
	{
		if (ctx == IntPtr.Zero || value == IntPtr.Zero)
			throw new AccessViolationException("JSValueToBoolean: null context or value");
		return false;
	}
}
