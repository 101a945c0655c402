/*
 * Creates a server task for each request and puts it on one shared TaskQueue, either appended or
 * inserted ahead. The queue is started only when it is idle and the hardware service reports an
 * internet connection.
 */
using System.Collections.Generic;
using Guilds.Models;

public class ServerLoaderQueue
{
    private readonly TaskQueue _queue;
    
    public ServerLoaderQueue()
    {
        _queue = new TaskQueue();
    }

    /// <summary>Создаёт и ставит в очередь новый запрос на сервер</summary>
    public ServerLoaderTask MakeServerRequest(IServiceContainer container, string requestName, UserId locationOwnerId, List<GameAction> batch, Dictionary<string, object> additionalParams, bool useShortHash = true, bool insertTask = false)
    {
        var newTask = new ServerLoaderTask(container, PlayerPreferences.SqSessionId, requestName, locationOwnerId, batch, additionalParams, useShortHash);

        if (insertTask)
        {
            _queue.InsertTask(newTask);
        }
        else
        {
            _queue.AddTask(newTask, newTask.UseManualQueueRemoval);
        }

        // Without a connection, the new task stays queued and the queue is not started from here.
        if (!_queue.IsRunning && container.Use<IHardwareInfo>().CheckInternetConnection())
        {
            _queue.Start();
        }

        return newTask;
    }

    public void RemoveTaskFromQueue(ServerLoaderTask task)
    {
        _queue.RemoveTask(task);
    }
}
