/*
 * Runs an action on each item of a sequence under a time quantum, reporting float progress and
 * ending with a finished callback.
 */
using System;
using System.Collections.Generic;



namespace Assets.Scripts.Processing
{
    internal interface ITimeLimitedProcessingService : IResettable, IServiceBase
    {
        void Process<T>(IEnumerable<T> data, float timeQuotum, Action<T> processingAction,
            Action<float> progressCallback, Action finishedCallback);
    }
}
