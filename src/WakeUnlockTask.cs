/*
 * Restores system screen sleep, releases the wake lock and cancels the pending delayed unlock.
 */
using UnityEngine;

public class WakeUnlockTask : ContainerTask
{
	public WakeUnlockTask()
	{
	}

	public override void Start()
	{
		base.Start();
		Screen.sleepTimeout = -2;
		Container.Use<IHardwareInfo>().WakeUnlock();
		Container.Use<CoroutineDispatcher>().StopForObject(Queue);
	}
}
