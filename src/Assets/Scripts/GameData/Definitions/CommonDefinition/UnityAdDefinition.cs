using System;
using UnityAds;

namespace Assets.Scripts.GameData.Definitions.CommonDefinition
{
    /// <summary>
    /// A rewarded ad ("unity_ads" section): the SDK placement, the build it runs on, its reward and
    /// the time (ms) until it may be watched again.
    /// </summary>
    public class UnityAdDefinition : BaseDefinition
    {
        private readonly IServiceContainer _container;

        public UnityAdDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container)
            : base(typeId, hash, generator)
        {
            _container = container;
            StatsEvents = new AdStatsEvents(typeId);
            if (hash == null)
            {
                return;
            }
            IntegrationId = hash.HasProperty("integration_id") ? hash["integration_id"].AsString : typeId;
            if (hash.HasProperty("build_type"))
            {
                BuildType = (Garsatia.Core.Config.BuildType)Enum.Parse(typeof(Garsatia.Core.Config.BuildType), hash["build_type"].AsString, true);
            }
            AdRewardType rewardType;
            RewardType = hash.HasProperty("reward_type") && Enum.TryParse(hash["reward_type"].AsString, true, out rewardType)
                ? rewardType : AdRewardType.NoReward;
            RewardCount = hash.HasProperty("reward_count") ? hash["reward_count"].AsInt : 0;
            UpdateTime = hash.HasProperty("update_time") ? hash["update_time"].AsNumber : 0;
        }

        public string IntegrationId { get; private set; }
        public Garsatia.Core.Config.BuildType BuildType { get; private set; }
        public AdRewardType RewardType { get; private set; }
        public int RewardCount { get; private set; }
        public double UpdateTime { get; private set; }
        public AdStatsEvents StatsEvents { get; private set; }

        /// <summary>
        /// Whether the ad service offers this ad on this build and config.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                var service = _container == null ? null : _container.Use<IUnityAdsService>();
                return service != null && service.IsAvailable(this);
            }
        }

        /// <summary>
        /// Counts the show attempts of one ad and logs each.
        /// </summary>
        public class AdStatsEvents
        {
            private readonly string _adId;

            public AdStatsEvents(string adId)
            {
                _adId = adId;
            }

            public int ShowAttempts { get; private set; }

            public void TryShowAd()
            {
                ShowAttempts++;
                DebugLogs.D.Log("Ads", string.Format("Try show ad {0} (attempt {1})", _adId, ShowAttempts));
            }
        }
    }
}
