using System;
using Assets.Scripts.Core;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// http://stackoverflow.com/questions/4121634/multi-thread-loading-of-object-in-c
/// </summary>
public class ThreadQueue
{
    private readonly Thread[] mThreads;
    private readonly BlockingQueue<Action> mTasks;

    private bool isStopped;

    /// <summary>
    /// Every worker thread starts immediately and blocks on the shared queue. Tasks are taken in
    /// enqueue order, but with several workers they can finish in any order.
    /// </summary>
    public ThreadQueue(int _numberOfThreads)
    {
        mTasks = new BlockingQueue<Action>();

        // Create and start threads
        mThreads = new Thread[_numberOfThreads];
        for (int i = 0; i < mThreads.Length; i++)
        {
            mThreads[i] = new Thread(ThreadWork);
            mThreads[i].Start();
        }
    }

    public void QueueTask(Action _task)
    {
        // Add task to queue.
        mTasks.Enqueue(_task);
    }

    private void ThreadWork()
    {
        // Thread function.
        while (!isStopped)
        {
            try
            {
                var task = mTasks.Dequeue();
                // Null actions are skipped without stopping the worker.
                if (task != null)
                {
                    task();
                }
            }
            catch (Exception e)
            {
                // The exception is logged and this worker goes on with the next task.
                Debug.LogException(e);
            }
        }
    }

    #region FINALIZE

    /// <summary>
    /// Call this method from outside to do proper cleanup.
    /// </summary>
    public void Dispose()
    {
        Dispose( true );
        // Tell GC there is nothing to do in finalizer thread.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Finalizer. Do not do anything but invoking dispose function.
    /// </summary>
    ~ThreadQueue()
    {
        Dispose( false );
    }

    /// <summary>
    /// Inner procedure to dispose all members, unmanaged resources which are should be dispose, etc.
    /// </summary>
    private void Dispose(bool isDisposing)
    {
        // Workers read this flag only between tasks. On the finalizer path only the flag is set,
        // and the queue is disposed only through Dispose().
        isStopped = true;

        if ( isDisposing )
            mTasks.Dispose();
    }

    #endregion // FINALIZE
}
