/*
 * An internal service that takes an action to run on the main thread.
 */
using System;

namespace Infrastracture.Services
{
	internal interface IThreadingService : IServiceBase
	{
		void ToMainThread(Action action);
	}
}
