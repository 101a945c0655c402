/*
 * Runs timed callbacks from Update. One interface accepts only callbacks owned by views or view
 * models, and the other accepts only callbacks owned by anything else. Both add tasks to one list,
 * sorted by next tick time, latest first. Release calls and one-shot tasks only set a Removed
 * flag, and flagged tasks are swept after each pass, so callbacks may subscribe or release during
 * a pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameData.Models;

namespace Assets.Scripts.Gui.CrossPromo {
    [CreateMonoObject("TimersService", dontDestroyOnLoad: true)]
    internal class TimersService : ServiceBaseMonoBehaviour, IModelTimersService, ITimersService
    {
        /// <summary>
        /// Next tick time is StartTime plus Interval. Removed marks a task for the sweep at the end
        /// of Update.
        /// </summary>
        internal class TimerTask {
            public bool Once;
            public double StartTime;
            public double Interval;
            public Action Method;
            public bool Removed;

            public double TickTime {
                get { return StartTime + Interval; }
            }

            public override string ToString() {
                var s = (Method.Target) + "=>" + Method.Method + " " + Interval + " " + TickTime;
                return (Removed ? "REMOVED " : string.Empty) + s;
            }
        }

        private readonly List<TimerTask> _tasks = new List<TimerTask>();

        void ITimersService.Subscribe(double interval, Action method, bool once) {
            // Only single-target delegates are accepted, so that Method.Target names one owner for
            // release by object.
            if(method.GetInvocationList().Length > 1) throw new ArgumentException("Multicast delegates are prohibited!");

            var isView = method.Target is IView;
            var isViewModel = method.Target is IViewModel;

            if(!isView && !isViewModel) throw new ArgumentException("Method should be owned by IView, IViewModel");
            AddTask(interval, method, once);
        }

        /// <summary>
        /// A null method releases every task owned by the view model; otherwise only tasks whose
        /// delegate equals the method are released.
        /// </summary>
        void ITimersService.TryRelease(IViewModel viewModel, Action method) {
            if(method == null) {
                TryReleaseObject(viewModel);
            } else {
                TryReleaseTask(method);
            }
        }

        void ITimersService.TryRelease(IView view) {
            TryReleaseObject(view);
        }

        /// <summary>
        /// This entry point is the mirror of the view one: it rejects view and view-model owners.
        /// </summary>
        void IModelTimersService.Subscribe(double interval, Action method, bool once) {
            if(method.GetInvocationList().Length > 1) throw new ArgumentException("Multicast delegates are prohibited!");

            var isView = method.Target is IView;
            var isViewModel = method.Target is IViewModel;

            if(isView || isViewModel) throw new ArgumentException("ITimersService should be used");
            AddTask(interval, method, once);
        }

        void IModelTimersService.TryRelease(object target) {
            TryReleaseObject(target);
        }

        void IModelTimersService.TryRelease(Action method) {
            TryReleaseTask(method);
        }

        private void AddTask(double interval, Action method, bool once) {
            var task = new TimerTask() {
                Method = method,
                Interval = interval,
                Once = once,
                StartTime = TimeProvider.Instance.GetTime()
            };

            _tasks.Add(task);
            SortTasks();
        }

        private void SortTasks() {
            // The comparison is negated, so the order is descending by tick time.
            _tasks.Sort((a, b) => -a.TickTime.CompareTo(b.TickTime));
        }

        private void TryReleaseTask(Action method) {
            // Delegate equality compares target and method, so a fresh method group for the same
            // instance method matches.
            foreach (var task in _tasks.Where(p => p.Method == method)) {
                task.Removed = true;
            }
        }

        private void TryReleaseObject(object obj) {
            foreach (var task in _tasks.Where(p => ReferenceEquals(p.Method.Target, obj))) {
                task.Removed = true;
            }
        }

        private void Update() {
            if(_tasks.Count == 0) return;
            
            var now = TimeProvider.Instance.GetTime();

            // The loop runs over a copy. Tasks added or resorted by callbacks only take effect
            // from the next frame.
            foreach (var task in _tasks.ToList()) {
                // A task fires only once now is strictly past its tick time. Example: start 1000
                // and interval 500 give a tick at 1500, so an Update at exactly 1500 skips it.
                if(task.Removed || !(now > task.TickTime)) continue;
                task.Method.Invoke();
                if(task.Once) {
                    task.Removed = true;
                } else {
                    // A repeating task restarts from the current time, not from its tick time.
                    // Firing at 1520 puts the next tick at 2020.
                    task.StartTime = now;
                    SortTasks();
                }
            }

            _tasks.RemoveAll(p => p.Removed);
        }
    }
}
