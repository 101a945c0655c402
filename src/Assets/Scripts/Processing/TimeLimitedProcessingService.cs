/*
 * Spreads work over frames. Process<T> copies the items into a queue and registers a task. Each
 * Update then gives every task a slice of time, in which it handles items until its queue is empty
 * or the elapsed time reaches its quotum, and reports the fraction done. The finished callback
 * fires on the first Update that finds the queue already empty, and the task is removed in that
 * same pass. Reset drops pending tasks without calling any of their callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Processing;

namespace Assets.Scripts.Processing
{
    [CreateMonoObject("TimeLimitedProcessingService", true)]
    class TimeLimitedProcessingService : ServiceBaseMonoBehaviour, ITimeLimitedProcessingService, IResettable
    {
        private List<ProcessingTask> _processingTasks = new List<ProcessingTask>();

        class ProcessingTask
        { 
            public Queue<object> Data;
            public int InitialCount;
            public float TimeQuotum;
            public Action<object> ProcessingAction;
            public Action OnFinished;
            public Action<float> OnProgress;
            public bool IsFinished;

            public void Process(ITimeProvider timeProvider)
            {
                if(IsFinished)
                {
                    return;
                }

                if(Data.Count == 0)
                {
                    IsFinished = true;
                    if(OnFinished != null)
                    {
                        OnFinished();
                    }
                    return;
                }

                var startTime = timeProvider.GetTime();
                // The do-while handles at least one item per call, even when the quotum is zero,
                // so every unfinished task moves forward each frame.
                do
                {
                    var datum = Data.Dequeue();
                    if(ProcessingAction != null)
                    {
                        ProcessingAction(datum);
                    }
                }
                while (Data.Count > 0 && timeProvider.GetTime() - startTime < TimeQuotum);

                if(OnProgress != null)
                {
                    // InitialCount cannot be zero here: the queue held items on entry and only
                    // shrinks. For example, 10 items with 6 left gives (10-6)/10 = 0.4.
                    var progress = (float) (InitialCount - Data.Count) / InitialCount;
                    OnProgress(progress);
                }
            }
        }

        public void Process<T>(
            IEnumerable<T> data, 
            float timeQuotum, 
            Action<T> processingAction, 
            Action<float> progressCallback,
            Action finishedCallback)
        {
            DebugConsole.LogError("Process:" + timeQuotum);
            // The Queue constructor enumerates the input now, so later changes to the source
            // sequence do not reach the task.
            var queue = new Queue<object>(data.Cast<object>());
            
            var task = new ProcessingTask
            {
                Data = queue,
                InitialCount = queue.Count,
                TimeQuotum = timeQuotum,
                ProcessingAction = (datum) => processingAction((T) datum),
                OnFinished = finishedCallback,
                OnProgress = progressCallback
            };

            _processingTasks.Add(task);
        }

        private void Update()
        {
            if(_processingTasks.Count == 0)
            {
                return;
            }

            // Iterating a ToList copy lets callbacks call Process without breaking the loop. Tasks
            // added that way first run on the next frame.
            foreach(var task in _processingTasks.ToList())
            {
                task.Process(Use<ITimeProvider>());
            }

            _processingTasks.RemoveAll(p => p.IsFinished);
        }

        public void Reset()
        {
            _processingTasks.Clear();
        }
    }
}
