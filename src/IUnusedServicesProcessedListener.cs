/*
 * Service that raises UnusedServicesProcessed once that processing is done.
 */
using System;

public interface IUnusedServicesProcessedListener : IServiceBase
{
    event Action UnusedServicesProcessed;
}
