/*
 * Hands out service calls built by IServiceFactory, giving each service id its own TaskQueue,
 * which is created on the first request and reused after that. Each call is wired so that on
 * completion its data goes to IServerMessageResolver, and on completion or cancel its handlers are
 * detached and the call is disposed.
 */
using System;
using System.Collections.Generic;
using Garsatia;

public class ServiceCenter : ServiceBase, IServiceCenter
{
  private readonly Dictionary<CustomService, TaskQueue> _taskQueues = new Dictionary<CustomService, TaskQueue>();

  #region IServiceCenter implementation

  public AServiceCall GetServiceCall(CustomService serviceId)
  {
    // The queue is created before the factory is asked, so it stays registered even when the
    // factory yields null and the method throws.
    if (!_taskQueues.ContainsKey(serviceId))
    {
      _taskQueues.Add(serviceId, new TaskQueue());
    }

    var serviceCall = Use<IServiceFactory>().GetServiceCall(serviceId);
    if (serviceCall == null)
    {
      throw new Exception(string.Format("No handler for '{0}'", serviceId));
    }
    serviceCall.OnComplete += OnServiceSuccess;
    serviceCall.OnCancel += DestroyCall;
    serviceCall.Queue = _taskQueues[serviceId];
    return serviceCall;
  }

  #endregion IServiceCenter implementation

  private void OnServiceSuccess(ATask task)
  {
    var call = task as AServiceCall;
    if (call != null)
    {
      Use<IServerMessageResolver>().ResolveMessage(call.Data, _b => DebugLogs.D.Log("Request", "Server message handling hasn't been implemented yet in ServiceCenter: " + call.ServiceId));
    }

    DestroyCall(task);
  }

  private void DestroyCall(ATask task)
  {
    var call = task as AServiceCall;
    if (call == null)
    {
      throw new Exception("serviceCall must be AServiceCall in DestroyCall");
    }
    call.OnComplete -= OnServiceSuccess;
    call.OnCancel -= DestroyCall;
    call.Dispose();
  }
}
