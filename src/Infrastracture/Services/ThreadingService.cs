/*
 * Lets other threads hand work to the Unity main thread. ToMainThread enqueues an action under a
 * shared lock. Each Update drains the plain queue first and then the container queue, calling the
 * latter actions with the service container. OnContainerSet publishes the instance through
 * Instance and records the thread id that IsOnUnityThread compares against.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Infrastracture.Services
{
	[CreateMonoObject("ThreadingService", true)]
	[InstantiateAtRegister]
	class ThreadingService : ServiceBaseMonoBehaviour, IThreadingService
	{	
		static ThreadingService _instance;
		int _unityThreadId;
		readonly Queue<Action> _actions = new Queue<Action>();
        readonly Queue<Action<IServiceContainer>> _actionsWithContainer = new Queue<Action<IServiceContainer>>();
        static object _syncRoot = new object();

        public static ThreadingService Instance { get { return _instance; } }
        public bool IsOnUnityThread { get { return _unityThreadId == Thread.CurrentThread.ManagedThreadId; } }

        public override void OnContainerSet()
        {
            base.OnContainerSet();
            _instance = this;
            // Records whichever thread calls OnContainerSet; before this runs the stored id is 0,
            // so IsOnUnityThread is false.
            _unityThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public void ToMainThread(Action action)
		{
			lock (_syncRoot)
			{
				_actions.Enqueue (action);
			}
		}

        public void ToMainThread(Action<IServiceContainer> action)
        {
            lock (_syncRoot)
            {
                _actionsWithContainer.Enqueue(action);
            }
        }

        void Update ()
        {
			// Actions run while the lock is held. Because C# locks are reentrant, an action that
			// calls ToMainThread is queued and run in the same pass, while other threads block
			// until draining ends. An exception from an action leaves the remaining actions queued
			// for the next Update.
			lock(_syncRoot)
			{
	            while (_actions.Count > 0)
	            {
	                var action = _actions.Dequeue();
	                action();
	            }
                while (_actionsWithContainer.Count > 0)
                {
                    var action = _actionsWithContainer.Dequeue();
                    action(Container);
                }
			}
        }
    }
}
