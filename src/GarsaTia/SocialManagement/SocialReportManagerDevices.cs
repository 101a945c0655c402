/*
 * Shared logic for the device social managers. OnContainerSet builds the LinkStorage id lookup and
 * caches the current total experience. It also starts a timer that survives scene loads and calls
 * Update on each tick, which flushes queued achievements. Experience events report a changed
 * dragon count at once but only flag a changed experience total, which goes out on the next
 * SendReportExperienceToGameCenterIfChanged call.
 */
using System;
using UnityEngine;

namespace Garsatia.SocialManagement
{
    internal abstract class SocialReportManagerDevices : SocialReportManager
    {
        #region Fields & Properties

        /// <summary>
        /// Keys passed to Storage.GetLeaderBoardId to get each platform's leaderboard id.
        /// </summary>
        protected const string LeaderBoardExperience = "com.dorralin.garsatia.experience";
        protected const string LeaderBoardDragons = "com.dorralin.garsatia.dragons";

        /// <summary>
        /// Last total experience seen, starting from the value read in OnContainerSet; changes are
        /// measured against it.
        /// </summary>
        private long _playersExperience;

        private bool _changedPlayersExperience;

        private LinkStorage _storage;
        protected DummyTimer Timer;

        protected LinkStorage Storage
        {
            get { return _storage; }
        }

        #endregion

        #region Settings

        public override void OnContainerSet()
        {
            base.OnContainerSet();
            _storage = new LinkStorage(Use<IConfig>());
            _playersExperience = Use<IDataCenter>().PlayerModel.TotalExp;

            Timer = global::Timer.Create<DummyTimer>();
            Timer.OnTick += OnTimerTick;
            // Keeps the timer object alive across scene loads so that queued achievements keep
            // being flushed.
            UnityEngine.Object.DontDestroyOnLoad(Timer);
        }

        void OnTimerTick(Timer timer, float time)
        {
            Update();
        }

        public override void UnInit()
        {
            if (Timer != null)
                Timer.OnTick -= OnTimerTick;
            Timer = null;
        }
        #endregion

        #region Reporting

        protected override void HandleOnValueChanged(PlayerModelEvent playerEvent)
        {
            if (playerEvent.ValueType == PlayerEventType.EXPERIENCE)
            {
                // The dragon count is compared with PlayerPreferences and reported only when it
                // changes; this check runs only on EXPERIENCE events.
                if (playerEvent.Model.DragonCount != PlayerPreferences.DragonsCount)
                {
                    PlayerPreferences.DragonsCount = (int)playerEvent.Model.DragonCount;
                    ReportDragonsCountToGameCenter(playerEvent.Model.DragonCount);
                }
                if (playerEvent.Model.TotalExp != _playersExperience)
                {
                    _playersExperience = playerEvent.Model.TotalExp;
                    _changedPlayersExperience = true;
                }
            }
        }

        public override void SendReportExperienceToGameCenterIfChanged()
        {
            // For example, a cached 1000 that an event raised to 1200 is reported as 1200 here
            // once. The flag is then cleared, so a second call sends nothing until the next
            // change.
            if (_changedPlayersExperience)
            {
                ReportExperienceToGameCenter(_playersExperience);
            }

            _changedPlayersExperience = false;
        }


        protected string MakeSupportLetter(string templateKey = "support_letter_version")
        {
            IConfig _config = Use<IConfig>();
            if (!_config.IsIntVersion)
            {
                // Builds that are not international use the template key with _ru appended. The
                // template is filled with the user id, device model and build number as arguments
                // 0, 1 and 2.
                templateKey += "_ru";
            }

            string body = string.Format(Locale.Instance.GetString(templateKey), _config.UserHybridId, SystemInfo.deviceModel, _config.BuildNumber);
            return body;
        }

        public override string GetAchievementId(string achievement)
        {
            return Storage.GetAchievementId(achievement);
        }
        #endregion
    }
}
