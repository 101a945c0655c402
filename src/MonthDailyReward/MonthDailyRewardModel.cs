/*
 * Holds the client state of a monthly daily-reward pack: current step, last reward day, pack start
 * time and the reward list, read from AJSValue data. A full Parse also schedules two local
 * notifications, while single-field context events only update the field they name. The time-based
 * properties are computed on every read from TimeProvider.Instance. Whether a reward can be taken
 * comes from the shared logic query, not from the fields here. Setting CurrentStep raises
 * OnChangeCurrentStep.
 */
using System;
using System.Collections.Generic;

namespace MonthDailyReward
{
    public class RawardData
    {
        public RawardData(AJSValue model)
        {
            // Enum.Parse is case-sensitive and throws on a name the enum lacks, so an unknown type
            // string stops construction.
            Type = (RewardType) Enum.Parse(typeof (RewardType), model["type"].AsString);
            DefName = model["def_name"].AsString;
            DefType = (RewardDefType) Enum.Parse(typeof (RewardDefType), model["def_type"].AsString);
            Count = model["count"].AsInt;
        }

        public RewardType Type { get; private set; }

        public string DefName { get; private set; }

        public RewardDefType DefType { get; private set; }

        public int Count { get; private set; }
    }

    public class MonthDailyRewardModel : AContextEventHandler
    {
        protected int _currentStep;

        /// <summary>
        /// Starting with an empty delegate lets the setter invoke the event without a null check.
        /// </summary>
        public event Action OnChangeCurrentStep = () => { };

        //конструктор
        public MonthDailyRewardModel(IServiceContainer container) : base(container)
        {
        }

        //Текущий шаг для месячной награды пака
        public int CurrentStep
        {
            get { return _currentStep; }
            private set
            {
                _currentStep = value;
                // Raised on every assignment, even when the value is unchanged.
                OnChangeCurrentStep();
            }
        }

        //Список наград для всего пака
        public List<RawardData> Rewards { get; private set; }

        //Текущий месяц
        public int Month
        {
            // Uses the pack start time, not the current time.
            get { return ToolHelper.UnixTimeStampToDateTime(InitTime, false).Month; }
        }

        //Количество часов до следующей награды (Если 0 то можно собирать сейчас)
        public TimeSpan TimeForReward
        {
            get { return GetTimeForReward(); }
        }

        //Количество дней до коца месяца
        public int DaysForEndMonth
        {
            get { return GetDaysForEndMonth(); }
        }

        //Время до конца месяца
        public TimeSpan TimeForEndMonth
        {
            get { return GetTimeForEndMonth(); }
        }

        //День последней полученной награды
        protected int LastRewardDay { get; private set; }

        //Время старта текущего пака
        protected double InitTime { get; private set; }

        public int DontCollectedDailyRewards
        {
            // Any status other than NotReady counts as one uncollected reward.
            get { return CheckCurrentRewardStatus() == RewardStatus.NotReady ? 0 : 1; }
        }

        //Метод парсинга и заполнения модели
        public void Parse(AJSValue hash)
        {
            CurrentStep = hash["current_step"].AsInt;
            LastRewardDay = hash["last_reward_day"].AsInt;
            InitTime = hash["init_time"].AsNumber;
            ParceRewardList(hash["rewards"]);
            // Runs last because it reads LastRewardDay, which must already hold the new value.
            SetPushNotifications();
        }

        private void SetPushNotifications()
        {
            DateTime now = ToolHelper.UnixTimeStampToDateTime(TimeProvider.Instance.GetTime(), true);

            // Schedules nothing when a reward was taken more than one day before today. For
            // example, last day 5 and today 8 returns here; last day 7 and today 8 schedules. A
            // value of 0 or below always schedules.
            if (LastRewardDay > 0 && LastRewardDay + 1 < now.Day)
            {
                return;
            }

            DateTime timeToNewReward = now.Date.AddDays(1);
            // Next midnight and the moment three hours before it. At 18:00 the ready notice is due
            // in 6 hours and the second one in 3 hours.
            DateTime moment = timeToNewReward.AddHours(-3);

            Use<INotificationManager>().MakeNotification(
                NotificationType.DailyRewardReady, 
                0, 
                null, 
                (timeToNewReward - now).TotalMilliseconds);

            // The second notice gets a real delay only while the reward is Ready; otherwise it is
            // passed -1.
            double timeToReward = CheckCurrentRewardStatus() == RewardStatus.Ready
                ? (moment - now).TotalMilliseconds
                : -1;

            Use<INotificationManager>().MakeNotification(
                NotificationType.DailyRewardGoingDissapear, 
                0, 
                null, 
                timeToReward);
        }


        //Метод для обработки ивентов от контекста
        public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
        {
            // A two-part path carries the whole model and goes through Parse, which also
            // reschedules notifications. Shorter paths are ignored, and an unknown third part
            // throws.
            if (splitPropertyName.Length == 2)
            {
                Parse(propertyValue);
                return;
            }

            if (splitPropertyName.Length < 3)
            {
                return;
            }

            switch (splitPropertyName[2])
            {
                case "current_step":
                    CurrentStep = propertyValue.AsInt;
                    break;
                case "last_reward_day":
                    LastRewardDay = propertyValue.AsInt;
                    break;
                case "init_time":
                    InitTime = propertyValue.AsNumber;
                    break;
                case "rewards":
                    ParceRewardList(propertyValue);
                    break;
                default:
                    throw new NotImplementedException("Unrecognized MonthDailyRewardModel PropertyName:" +
                                                      splitPropertyName[2]);
            }
        }

        //Проверяем статус текущей награды
        public RewardStatus CheckCurrentRewardStatus()
        {
            var newStatus = Use<ISharedLogicQuery>().MonthDailyReward.CheckCanGetReward();
            return newStatus;
        }

        protected void ParceRewardList(AJSValue propertyValue)
        {
            // Replaces the list rather than appending. If an item fails to parse, Rewards keeps
            // only the entries added before it.
            Rewards = new List<RawardData>();
            var list = propertyValue.ToList();

            foreach (var item in list)
            {
                var rawardData = new RawardData(item);
                Rewards.Add(rawardData);
            }
        }

        //к-во дней до конца мцсяца
        private int GetDaysForEndMonth()
        {
            var timeNow = TimeProvider.Instance.GetTime();
            var date = ToolHelper.UnixTimeStampToDateTime(InitTime, false);
            // Month length comes from the pack start date, but the day comes from now. For a
            // 30-day month on day 12 this gives 18, and 0 on the last day.
            var daysInMonth = DateTime.DaysInMonth(date.Year, date.Month);
            var currentDay = ToolHelper.UnixTimeStampToDateTime(timeNow, false).Day;
            return daysInMonth - currentDay;
        }

        private TimeSpan GetTimeForEndMonth()
        {
            var now = ToolHelper.UnixTimeStampToDateTime(TimeProvider.Instance.GetTime(), false);
            var firstDayOfNextMonth = new DateTime(now.Year, now.Month, 1).AddMonths(1);
            var res = firstDayOfNextMonth - now;
            // One second is added to the span. At 23:00 on the last day of a month this gives
            // 1:00:01.
            res += TimeSpan.FromSeconds(1);
            return res;
        }

        //Количество времени до следующей награды
        private TimeSpan GetTimeForReward()
        {
            // Zero means the reward can be collected now. Otherwise the result is the time left
            // until the next midnight; for example, 20:00 gives 4 hours.
            if (IsFirstStepRewardPack() || IsLastRewardBeenLongTimeAgo())
            {
                return TimeSpan.FromMilliseconds(0);
            }

            var rewards = ToolHelper.UnixTimeStampToDateTime(TimeProvider.Instance.GetTime(), false);

            var time = rewards.Date.AddDays(1);
            return time - rewards;
        }

        //Является ли пак первым
        private bool IsFirstStepRewardPack()
        {
            return LastRewardDay < 0;
        }

        //Является ли пак старым
        private bool IsLastRewardBeenLongTimeAgo()
        {
            var timeNow = TimeProvider.Instance.GetTime();
            var date = ToolHelper.UnixTimeStampToDateTime(timeNow, false);
            var lastReward = date.Day - LastRewardDay;
            // Compares only day-of-month numbers: a later day than LastRewardDay counts as long
            // ago.
            return lastReward > 0;
        }
    }
}
