/*
 * Contract reporting low-end devices, running a full hardware test, and signalling when a reload
 * is needed.
 */
using System;

public interface IHardwareManager : IServiceBase
{
	bool IsLowDevice { get; }
	bool RunFullTest();

	event Action<bool> ApplicationNeedReload;
}
