/*
 * Builds the list of possible rewards for a dragon quest obstacle and tracks which constant reward
 * and which random reward are current. The constructor expands every reward definition into view
 * items tagged with the definition key, subscribes to the obstacle's reward-change events and
 * resolves both current rewards. Changes reach listeners through ConstRewardChanged and
 * RandomRewardChanged, the second carrying whether to animate. Dispose removes the obstacle
 * handlers and clears all listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Rewards;

namespace Assets.Scripts.GameData.ViewModels
{
    public class RandomRewardGroup : IDisposable
    {
        private DragonQuestObstacleMapObjectModel _dragonQuestObstacle;
        private DragonQuestObstacleDefinition _dragonQuestObstacleDef;
        private IServiceContainer _container;
        /// <summary>
        /// Static, so shared by every instance: only the first group created in the process
        /// animates its initial random reward, and later groups start without animation.
        /// </summary>
        private static bool CanAnimateDrumReward = true;

        public event Action ConstRewardChanged;

        public event Action<bool> RandomRewardChanged;

        public RandomRewardGroup(DragonQuestObstacleMapObjectModel dragonQuestObstacle, IServiceContainer container)
        {
            _container = container;
            _dragonQuestObstacle = dragonQuestObstacle;
            _dragonQuestObstacleDef = (DragonQuestObstacleDefinition) _dragonQuestObstacle.Definition;
            _dragonQuestObstacle.OnConstRewardTypeIdChanged += OnConstRewardTypeIdChanged;
            _dragonQuestObstacle.OnRewardTypeIdChanged += OnRewardTypeIdChanged;
            Rewards = new List<RewardViewItem>();
            foreach (var item in _dragonQuestObstacleDef.Rewards)
            {
                foreach (var viewItem in CreateRewards(item.Key, item.Value))
                {
                    Rewards.Add(viewItem);
                }
            }

            UpdateConstReward();
            UpdateRandomReward(CanAnimateDrumReward);
            CanAnimateDrumReward = false;
        }

        public RecievedRewardsData ConstReward { get; private set; }

        public RewardViewItem RandomReward { get; private set; }

        public IList<RewardViewItem> Rewards { get; private set; }


        /// <summary>
        /// One definition can expand into several view items, all sharing the same id.
        /// </summary>
        private IList<RewardViewItem> CreateRewards(string id, RewardDefinition rewardDef)
        {
            var rewards = _container.Use<IRewardsHelper>().FromRewardDefinition(rewardDef).Rewards;
            return rewards.Select(p => CreateReward(id, p)).ToList();
        }

        private RewardViewItem CreateReward(string id, RecievedReward recievedReward)
        {
            return new RewardViewItem()
            {
                Id = id,
                RecievedReward = recievedReward
            };
        }

        private void OnConstRewardTypeIdChanged(DragonQuestObstacleMapObjectModel dragonQuestObstacle)
        {
            UpdateConstReward();
        }

        private void OnRewardTypeIdChanged(DragonQuestObstacleMapObjectModel dragonQuestObstacle)
        {
            UpdateRandomReward(true);
        }

        /// <summary>
        /// Does nothing while the obstacle has no constant reward id, so the previous ConstReward
        /// is kept.
        /// </summary>
        private void UpdateConstReward()
        {
            string newConstRewardId = _dragonQuestObstacle.ConstRewardId;
            if (!string.IsNullOrEmpty(newConstRewardId))
            {
                var rewardDef = _dragonQuestObstacleDef.GetConstReward(newConstRewardId);
                ConstReward = _container.Use<IRewardsHelper>().FromRewardDefinition(rewardDef);
                if (ConstRewardChanged != null)
                    ConstRewardChanged();
            }
        }

        /// <summary>
        /// Skips when the id is empty or unchanged, so repeated ids raise no event. First throws
        /// InvalidOperationException if no built item has that id; when several items share the id,
        /// the first one is taken.
        /// </summary>
        private void UpdateRandomReward(bool animate)
        {
            string randomRewardId = _dragonQuestObstacle.RewardTypeId;
            if (!string.IsNullOrEmpty(randomRewardId))
                if (RandomReward == null || RandomReward.Id != randomRewardId)
                {
                    RandomReward = Rewards.First(reward => reward.Id == randomRewardId);
                    if (RandomRewardChanged != null)
                        RandomRewardChanged(animate);
                }
        }


        public void Dispose()
        {
            _dragonQuestObstacle.OnConstRewardTypeIdChanged -= OnConstRewardTypeIdChanged;
            _dragonQuestObstacle.OnRewardTypeIdChanged -= OnRewardTypeIdChanged;
            ConstRewardChanged = null;
            RandomRewardChanged = null;
        }
    }

    public class RewardViewItem
    {
        public string Id { get; set; }
        public RecievedReward RecievedReward { get; set; }
    }
}
