/*
 * Schedules time-ranged objects on the given task scheduler and raises StateChanged when one
 * reaches its start or its expiry.
 */
using System;
using Assets.Scripts.GameData.Definitions;


namespace Assets.Scripts.Core.TickManger.Dispatcher
{
    public class TimeRangedDispatcher : TickDispatcher
    {
        public event Action<ITimeRanged> StateChanged;
        
        public TimeRangedDispatcher(ITaskScheduler taskScheduler) : base(taskScheduler)
        {
        }

        protected override double CalculateTime(object data)
        {
            ITimeRanged ranged = (ITimeRanged) data;
            double now = TimeProvider.Instance.GetTime();
            // If task isn't started yet wait startDate else expiresDate
            return now < ranged.StartDate ? ranged.StartDate : ranged.ExpiresDate;
        }

        protected override void OnTaskStartHandler(object data)
        {
            if (StateChanged != null)
            {
                StateChanged((ITimeRanged) data);
            }
        }
    }
}
