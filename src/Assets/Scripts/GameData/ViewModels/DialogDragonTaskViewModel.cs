/*
 * Drives the dialog for a dragon quest obstacle. Init binds to one obstacle, builds a slot for
 * each required dragon, subscribes to the obstacle's state and bought-dragon events, creates the
 * reward group and marks the quest as seen. A slot is filled either when the player assigns a
 * dragon or by a bought substitution, and CanCleanObstacle counts both. Actions reach the shared
 * controller as named commands with dictionary parameters. OnDispose removes the handlers and
 * disposes the reward group, so Init must have run before disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Gui.Dialog.Wrappers;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogDragonTaskViewModel : ViewModelBase
    {
        private List<DragonSlotData> _dragonSlots = new List<DragonSlotData>();
        private DragonQuestObstacleMapObjectModel _dragonQuestObstacle;
        private DragonQuestObstacleDefinition _dragonQuestObstacleDef;
        private QuestModel.Quest _currentQuest;

        public DialogDragonTaskViewModel(Container container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public int ObstacleStateIdChanged { get; protected set; }

        /// <summary>
        /// Init can be called again for another obstacle: handlers on the previous obstacle are
        /// removed first, so that obstacle stops updating this model. Slots are rebuilt from
        /// scratch, which drops any dragons chosen before.
        /// </summary>
        public void Init(DragonQuestObstacleMapObjectModel dragonQuestObstacle)
        {
            if (_dragonQuestObstacle != null)
            {
                _dragonQuestObstacle.OnStateIdChanged -= OnStateIdChange;
                _dragonQuestObstacle.OnBoughtDragonsChange -= OnBoughtDragonsChange;
            }
            _dragonQuestObstacle = dragonQuestObstacle;
            _dragonQuestObstacleDef = (DragonQuestObstacleDefinition) dragonQuestObstacle.Definition;
            _currentQuest = Locator.GlobalModel.QuestModel.GetQuest(_dragonQuestObstacleDef.QuestId);
            _dragonSlots.Clear();
            for (int slotNumber = 0; slotNumber < NeedDragonsCount; slotNumber++)
            {
                var dragonSlotData = CreateDragonSlot(slotNumber);
                _dragonSlots.Add(dragonSlotData);
            }

            _dragonQuestObstacle.OnStateIdChanged += OnStateIdChange;
            _dragonQuestObstacle.OnBoughtDragonsChange += OnBoughtDragonsChange;
            RewardGroupData = new RandomRewardGroup(_dragonQuestObstacle, _container);
            // Sends set_quest_known on every Init, so opening the dialog marks the quest as seen.
            SetQuestAsSeen();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _dragonQuestObstacle.OnStateIdChanged -= OnStateIdChange;
            _dragonQuestObstacle.OnBoughtDragonsChange -= OnBoughtDragonsChange;
            _dragonSlots.Clear();
            RewardGroupData.Dispose();
        }

        /// <summary>
        /// Marks each slot that the obstacle now reports as filled as substituted, which clears any
        /// dragon chosen there; slots reported empty are left as they are. DragonSlots returns a
        /// new list of the same slot objects, so these changes reach _dragonSlots.
        /// </summary>
        private void OnBoughtDragonsChange(DragonObstacleMapObjectModel dragonQuestObstacle)
        {
            foreach (DragonSlotData dragonSlotData in DragonSlots)
            {
                if (!_dragonQuestObstacle.IsDragonSlotEmpty(dragonSlotData.Id))
                {
                    dragonSlotData.SetSubstituted(true);
                }
            }
        }

        private void OnStateIdChange(ObjectModelEvent objectModelEvent)
        {
            ObstacleStateIdChanged = objectModelEvent.Model.StateId;
            PropertyChanged(() => ObstacleStateIdChanged);
        }

        /// <summary>
        /// Builds slot data from the slot's filter. Name and elements come from the filter's first
        /// dragon id, or are empty and 0 when it lists none. The slot starts substituted if the
        /// obstacle already holds a dragon there.
        /// </summary>
        private DragonSlotData CreateDragonSlot(int slotId)
        {
            var dragonFilter = GetDragonFilter(slotId);
            var filteredDragonDef = GetFilteredDragonDef(dragonFilter);
            string dragonName = filteredDragonDef != null ? filteredDragonDef.Name : string.Empty;
            var dragonSlotData = new DragonSlotData
            {
                Id = slotId,
                DragonElements = filteredDragonDef != null ? filteredDragonDef.ElementTypes : 0,
                IsSubstituted = !_dragonQuestObstacle.IsDragonSlotEmpty(slotId),
                SubstitutionCost = _dragonQuestObstacleDef[slotId].SubstitutionCost,
                DragonName = dragonName,
                IconId = dragonFilter.SubstitutionIcon
            };
            return dragonSlotData;
        }

        public DragonObstacleDefinition.DragonFilter GetDragonFilter(int slotId)
        {
            return _dragonQuestObstacleDef[slotId];
        }

        /// <summary>
        /// Uses only the first id in the filter and returns null when the filter lists none.
        /// </summary>
        private DragonDefinition GetFilteredDragonDef(DragonObstacleDefinition.DragonFilter dragonFilter)
        {
            if (dragonFilter.DragonIds == null || dragonFilter.DragonIds.Length == 0)
            {
                return null;
            }

            string filteredDragonTypeId = dragonFilter.DragonIds[0];
            return Locator.Def.GetDragonDefinition(filteredDragonTypeId);
        }

        public RandomRewardGroup RewardGroupData { get; private set; }

        public string ObstacleName
        {
            get { return _dragonQuestObstacleDef.Name; }
        }

        public long RewardRefreshCost
        {
            get { return _dragonQuestObstacleDef.RefreshCost.RealBalance; }
        }

        public string NpcIconId
        {
            // Uses the huge icon, falling back to the big one when the huge icon is null.
            get { return _currentQuest.Definition.HugeIcon ?? _currentQuest.Definition.BigIcon; }
        }

        public int NeedDragonsCount
        {
            get { return _dragonQuestObstacleDef.NeedDragonsCount; }
        }

        public string QuestElapsedTimeText
        {
            get
            {
                var questTimout = _dragonQuestObstacle.StateExpiresDate - this.Use<ITimeProvider>().GetTime();
                return ToolHelper.StringifyTime(questTimout);
            }
        }

        /// <summary>
        /// E.g. with 3 dragons needed, two selected slots and one substituted slot make 3 and allow
        /// cleaning.
        /// </summary>
        public bool CanCleanObstacle
        {
            get
            {
                int selectedDragons = _dragonSlots.Count(slot => slot.IsSelected || slot.IsSubstituted);
                return selectedDragons >= _dragonQuestObstacleDef.NeedDragonsCount;
            }
        }

        public GameCurrency RefreshRandomRewardCurrency
        {
            get { return _dragonQuestObstacleDef.RefreshCost.Cost; }
        }

        public bool CanRefreshRandomReward
        {
            get { return this.Use<IDataCenter>().PlayerModel.CanBuy(RefreshRandomRewardCurrency); }
        }

        public bool NeedConfirmRefreshingRandomReward
        {
            get { return PlayerPreferences.BuyConfirmation; }
        }

        /// <summary>
        /// Returns a new list on each read, but the slot objects in it are the ones held in
        /// _dragonSlots.
        /// </summary>
        public IList<IDragonSlotData> DragonSlots
        {
            get { return _dragonSlots.Cast<IDragonSlotData>().ToList(); }
        }

        /// <summary>
        /// Sends clean_dragon_quest with one id_N key per filled slot, where N is the slot index
        /// plus one. Substituted slots have no dragon id and send 0. E.g. slot 0 holding dragon 42
        /// and a substituted slot 1 add id_1=42 and id_2=0.
        /// </summary>
        public void CleanObstacle()
        {
            var p = new Dictionary<string, object>
            {
                {"item_id", _dragonQuestObstacle.ItemId},
                {"type_id", _dragonQuestObstacleDef.TypeId},
            };
            foreach (DragonSlotData dragonSlotData in DragonSlots)
            {
                if (dragonSlotData.IsSelected || dragonSlotData.IsSubstituted)
                {
                    p.Add("id_" + (dragonSlotData.Id+1), dragonSlotData.DragonId.GetValueOrDefault());
                }
            }

            this.Use<ISharedController>().OnAction("clean_dragon_quest", p);
        }

        /// <summary>
        /// Sends the purchase command and logs the slot's real-balance substitution cost. The slot
        /// itself is not changed here; it is marked through OnBoughtDragonsChange when the obstacle
        /// reports the purchase.
        /// </summary>
        public void BuyObstacleDragon(int slotId)
        {
            SharedLogicCommands.BuyObstacleDragon(_dragonQuestObstacle.ItemId, slotId);
            UserEventLog.LogEvent(UserEventType.buy_obstacle_dragon,(float)_dragonSlots[slotId].SubstitutionCost.RealBalance, _dragonQuestObstacleDef.TypeId);
        }

        /// <summary>
        /// slotId indexes _dragonSlots directly, so it must be below NeedDragonsCount.
        /// </summary>
        public void SetDragonSlot(int slotId, IDragonElementData dragon)
        {
            var dragonSlotData = _dragonSlots[slotId];
            dragonSlotData.SetDragon(dragon);
        }

        public void ChooseNextReward()
        {
            var p = new Dictionary<string, object>
            {
                {"item_id", _dragonQuestObstacle.ItemId}
            };
            this.Use<ISharedController>().OnAction("rerandom_reward_dragon_quest", p);
            UserEventLog.LogEvent(UserEventType.rerandom_reward,(float)RewardRefreshCost);
        }

        private void SetQuestAsSeen()
        {
            var p = new Dictionary<string, object>
            {
                {"quest_id", _currentQuest.Id},
            };
            this.Use<ISharedController>().OnAction("set_quest_known", p);
        }

        /// <summary>
        /// Returns one value per slot in slot order: the chosen dragon id, 0 for a substituted
        /// slot, or -1 for an empty slot.
        /// </summary>
        public IEnumerable<int> GetSelectedDragonIds()
        {
            return _dragonSlots.Select(slot => slot.IsSelected ? slot.DragonId.Value : (slot.IsSubstituted ? 0 : -1));
        }

        public string GetCurrentReward()
        {
            return _dragonQuestObstacle.RewardTypeId;
        }
    }
}
