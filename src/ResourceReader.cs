/*
 * Loads files asynchronously. Read queues a request, a background thread reads the bytes, and each
 * timer tick passes finished results through their converter to their callback. Two queues, each
 * with its own lock, carry work between callers and the thread, and an AutoResetEvent wakes the
 * thread when work arrives. Dispose stops the thread, and the timer keeps delivering finished
 * results until none remain. ResourceReaderStub is the fallback that only logs that reading is not
 * implemented.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

public abstract class ResourceReaderStub: IResourceReader
{
    /// <summary>
    /// errorFlag is true when the file could not be read; data is then whatever the converter
    /// returned for null bytes.
    /// </summary>
    public delegate void Callback(IResourceReader source, object data, bool errorFlag);
    public delegate object Converter(byte[] bytes);

    #region IResourceReader

    public virtual void Read(string path, Callback callback, Converter converter)
    {
        DebugLogs.D.Log("IResourceReader", "Read() is not implemented for this platform");
    }

    public virtual void Dispose()
    {
    }

    #endregion
}

public class ResourceReader: ResourceReaderStub
{
    private class Task
    {
        public Converter Converter;
        public Callback Action;
        public string Path;
    }

    private struct Result
    {
        public bool HasError;
        public byte[] Data;
        public Callback Action;
        public Converter Converter;
    }

    private bool _stopThreadFlag;

    private readonly Timer _timer;
    private readonly Thread _reader;
    /// <summary>
    /// Auto-reset, so one Set releases one WaitOne. Several Sets before a wait collapse into one,
    /// which is harmless because the thread drains the queue before it waits again.
    /// </summary>
    private readonly EventWaitHandle _waitHandler = new AutoResetEvent(false);
    private readonly Queue<Task> _taskQueue = new Queue<Task>();
    private readonly Queue<Result> _doneQueue = new Queue<Result>();
    private readonly object _taskLoker = new object();
    private readonly object _doneLocker = new object();

    public ResourceReader()
    {
        _reader = new Thread(Read);
        _reader.IsBackground = true;
        _reader.Start();

        // A duration of float.MaxValue keeps the timer ticking until StopTimer, so ChekDoneTasks
        // runs on every tick.
        _timer = Timer.Create<DummyTimer>();
        _timer.OnTick += ChekDoneTasks;
        _timer.SetTime(float.MaxValue, 0);
    }

    #region IResourceReader

    public override void Read(string path, Callback callback, Converter converter)
    {
        // After Dispose the worker thread has exited, so a new request would never be served.
        if (_stopThreadFlag)
        {
            throw new Exception("Call read after dispose");
        }

        lock (_taskLoker)
        {
            _taskQueue.Enqueue(new Task()
                               {
                                   Path = path,
                                   Action = callback,
                                   Converter = converter
                               });
            // The signal comes after the enqueue inside the lock, so the thread finds the task
            // when it wakes.
            _waitHandler.Set();
        }
    }

    public override void Dispose()
    {
        _stopThreadFlag = true;
        _waitHandler.Set();
        // Waits for the thread to finish its current file before closing the handle it waits on.
        _reader.Join();

        _waitHandler.Close();

        // While results are still queued the timer stays on; ChekDoneTasks delivers them and then
        // stops the timer, because the stop flag is set.
        if (_doneQueue.Count == 0)
        {
            StopTimer();
        }
    }

    #endregion

    private void Read()
    {
        while (true)
        {
            if (_stopThreadFlag)
            {
                break;
            }
            Task task = null;
            lock (_taskLoker)
            {
                if (_taskQueue.Count > 0)
                    task = _taskQueue.Dequeue();
            }
            if (task == null)
            {
                // Blocks until Read or Dispose signals; the loop then checks the stop flag again
                // before dequeuing.
                _waitHandler.WaitOne();
                continue;
            }

            bool errorFlag = false;
            byte[] data = null;
            try
            {
                data = File.ReadAllBytes(task.Path);
            }
            catch (Exception e)
            {
                UnityEngine.MonoBehaviour.print("Has exception while loading " + e.Message);
                // A failed read still queues a result with null data, so every queued callback is
                // called.
                errorFlag = true;
            }

            lock (_doneLocker)
            {
                _doneQueue.Enqueue(new Result()
                                   {
                                       HasError = errorFlag,
                                       Action = task.Action,
                                       Converter = task.Converter,
                                       Data = data,
                                   });
            }
        }
    }

    private void StopTimer()
    {
        _timer.OnTick -= ChekDoneTasks;
        _timer.Stop();
    }

    private void ChekDoneTasks(Timer _source, float _deltaTime)
    {
        lock (_doneLocker)
        {
            while (_doneQueue.Count > 0)
            {
                var result = _doneQueue.Dequeue();
                // Callbacks run while the done lock is held, so the worker waits to publish its
                // next result until they return.
                result.Action(this, result.Converter(result.Data), result.HasError);
            }
        }
        if (_stopThreadFlag)
        {
            StopTimer();
        }
    }
}
