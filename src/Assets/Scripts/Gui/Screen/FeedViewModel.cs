/*
 * Drives the dragon feeding screen: it exposes the current dragon's level, feed counter, feed cost
 * text and button state to bound views, and issues feed commands. Assigning Dragon subscribes to
 * that dragon's model events, and disposal unsubscribes them. Pressing the feed button attempts a
 * feed and starts a delay timer; when the delay ends, Feed runs again, so holding the button
 * repeats feeding until release. A second feed waits until the dragon's feed counter changes. Each
 * feed also animates the optional preview creature.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.Gui.CrossPromo;
using Guilds.Models.Services;
using UnityEngine;

namespace Assets.Scripts.Gui.Screen
{
    class FeedViewModel : ViewModelBase
    {
        /// <summary>
        /// True while the delay timer from StartDelayTimer is running; Feed refuses to run until
        /// FeedDelayIsUp clears it.
        /// </summary>
        private bool _feedingDelayIsOn;
        /// <summary>
        /// Set once a feed command is sent and cleared only when the dragon reports a feed counter
        /// change, so a held button cannot send a second command before the first result arrives.
        /// </summary>
        private bool _feedingWaitingForExecution;
        /// <summary>
        /// Delay passed to ITimersService between repeated feeds while the button is held.
        /// </summary>
        private float _dragonAutoFeedTime = 500;
        private bool _feedingButtonIsDown;
        private ErrorCode _feedResult = ErrorCode.NotExecuted;
        private bool _feedButtonIsVisible;

        private DragonObjectModel _dragon;
        private Creature _previewDragon;

        public FeedViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {
        }

        public ErrorCode FeedResult
        {
            get { return _feedResult; }
        }

        public float DragonAutoFeedTime
        {
            get { return _dragonAutoFeedTime; }
        }

        private List<int> FeedTable
        {
            // Indexed by level minus one in CalculateFeedCost, so entry 0 holds the base cost for
            // level 1.
            get { return Use<IDataCenter>().Definitions.FeedTable.FeedTable; }
        }


        private bool CanFeed
        {
            // Feeding is allowed only below max level and only on the local map. This dereferences
            // _dragon, so Dragon must be set before any member that reads it.
            get { return _dragon.Level < _dragon.MaxLevel && SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP; }
        }

        public string FeedCostText
        {
            get
            {
                // Stays "-" when feeding is not allowed or the cost is zero or less; otherwise the
                // formatted cost is appended, for example 1200 gives "-1,200" under a culture that
                // groups by commas.
                var result = "-";
                if (CanFeed)
                {
                    var cost = CalculateFeedCost();
                    if (cost > 0)
                    {
                        result += cost.ToString("N0");
                    }
                }
                return result;
            }
        }

        public int DragonLevel
        {
            get { return _dragon.Level; }
        }

        public int FeedCounter
        {
            get { return _dragon.FeedCounter; }
        }

        public bool FeedButtonIsEnabled
        {
            get { return CanFeed; }
        }

        public bool FeedButtonIsVisible
        {
            get { return _feedButtonIsVisible; }
            set
            {
                if (_feedButtonIsVisible != value)
                {
                    _feedButtonIsVisible = value;
                    PropertyChanged(() => FeedButtonIsVisible);
                }
            }
        }

        public DragonObjectModel Dragon
        {
            get { return _dragon; }
            set
            {
                // Handlers are removed from the previous dragon before the field is replaced, so
                // events from an old dragon no longer update this view model.
                if (_dragon != value)
                {
                    if (_dragon != null)
                    {
                        UninitDragon();
                    }
                    _dragon = value;
                    if (_dragon != null)
                    {
                        InitDragon();
                    }
                }
            }
        }

        private void InitDragon()
        {
            // Pushes the current counter, level and button state to the views before subscribing,
            // so they are correct without waiting for the first event.
            UpdateDragonFeedCounter(false);
            _dragon.OnFeedCounterChanged += OnDragonFeedCounterChanged;
            _dragon.OnEvolutionCounterChanged += OnDragonEvolutionCounterChanged;
            // Called directly with the default null event to raise the initial FeedCostText
            // change.
            OnDragonFeedCostChanged();
            _dragon.OnFeedCostChanged += OnDragonFeedCostChanged;
            _dragon.OnPerksSelectionAvailable += OnPerksSelectionAvailable;
        }

        private void UninitDragon()
        {
            if (_dragon == null)
                return;

            _dragon.OnFeedCounterChanged -= OnDragonFeedCounterChanged;
            _dragon.OnEvolutionCounterChanged -= OnDragonEvolutionCounterChanged;
            _dragon.OnFeedCostChanged -= OnDragonFeedCostChanged;
            _dragon.OnPerksSelectionAvailable -= OnPerksSelectionAvailable;
        }

        public Creature PreviewDragon
        {
            get { return _previewDragon; }
            set { _previewDragon = value; }
        }

        public bool IsGoneInOuterDialog { get; private set; }

        public void SetGoneInOuterDialog()
        {
            IsGoneInOuterDialog = true;
        }

        public void PreviewGrow()
        {
            if (_previewDragon != null)
            {
                // Sets the preview's grow value from the real dragon's level, keeping the preview
                // in step after each feed.
                _previewDragon.Grow = DragonObjectView.LevelToGrow(_dragon.Level);
            }
        }

        public void PreviewJoy()
        {
            if (_previewDragon != null)
            {
                _previewDragon.Joy();
                _previewDragon.PlayCreatureSound(_dragon.TypeId, true);
            }
        }

        public ErrorCode Feed()
        {
            // All four conditions must hold: button held, no delay running, no command pending and
            // feeding allowed. Otherwise nothing happens and NotExecuted is returned.
            if (_feedingButtonIsDown && !_feedingDelayIsOn && !_feedingWaitingForExecution && CanFeed)
            {
                // The timer starts before the affordability check, so when food is short the delay
                // still runs, and Feed is retried when it ends if the button is still held.
                StartDelayTimer();

                TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("feed_{0}", _dragon));

                Use<IDataCenter>().TutorialModel.TutorialHelper.ClearMissClicks();

                // Builds a price made only of food, using the same cost the screen shows.
                var price = new GameCurrency(new Dictionary<string, long>() { { "food", CalculateFeedCost() } });
                if (!Use<IDataCenter>().PlayerModel.CanBuy(price))
                {
                    return ErrorCode.NotEnoughResources;
                }
                // Set only after the purchase check passes, so a failed check leaves no pending
                // command.
                _feedingWaitingForExecution = true;

                SharedLogicCommands.FeedDragon(_dragon.ItemId, _dragon.TypeId);
                return ErrorCode.Ok;
            }
            return ErrorCode.NotExecuted;
        }

        public int CalculateFeedCost()
        {
            int feedCost;
            // A cost supplied on the dragon model overrides the table value.
            if (_dragon.CurrentFeedCost != null)
            {
                feedCost = _dragon.CurrentFeedCost.Value;
            }
            else
            {
                feedCost = FeedTable[_dragon.Level - 1];
            }

            var commonDef = Use<IDataCenter>().Definitions.CommonDef;
            double rarityModifier = 1d;
            var rarity = _dragon.Definition.Rarity;
            // Rarities missing from the modifier map keep the factor of 1.
            if (commonDef.RarityFeedCostModifiers.ContainsKey(rarity))
                rarityModifier = commonDef.RarityFeedCostModifiers[rarity];

            double eventModifier = 1d;
            var activeEvents = Use<IActiveEventsHolder>().ActiveEvents;
            if (activeEvents.Count > 0)
            {
                // Only the first active event with a feeding discount counts; discounts from
                // several events are not combined.
                var eventWithDiscount = activeEvents.FirstOrDefault(x => x.Actions.FeedingDiscount.HasValue);
                if (eventWithDiscount != null)
                    eventModifier = eventWithDiscount.Actions.FeedingDiscount.GetValueOrDefault();
            }

            // For example, base 1000, rarity factor 1.5 and event factor 0.8 give 1200. The cast
            // truncates any fraction toward zero.
            return (int)(feedCost * rarityModifier * eventModifier);
        }

        public void OnFeedButtonPress()
        {
            _feedingButtonIsDown = true;
            // The result is stored and announced so the view can react, for example to
            // NotEnoughResources.
            _feedResult = Feed();
            PropertyChanged(() => FeedResult);

        }

        public void OnFeedButtonRelease()
        {
            _feedingButtonIsDown = false;
            // Clearing the held flag makes the next FeedDelayIsUp call to Feed return NotExecuted,
            // which ends the repeat.
            UpdateFeedButton();
        }

        private void UpdateFeedButton()
        {
            PropertyChanged(() => FeedButtonIsEnabled);
        }

        private void OnDragonFeedCostChanged(GameModelEvent _event = null)
        {
            PropertyChanged(() => FeedCostText);
        }

        private void OnDragonFeedCounterChanged(GameModelEvent _event = null)
        {
            // A feed counter change is the signal that the pending command has completed, so the
            // next feed is unlocked here.
            _feedingWaitingForExecution = false;
            UpdateDragonFeedCounter(true);
        }

        private void OnDragonEvolutionCounterChanged(GameModelEvent obj)
        {
            UpdateFeedButton();
        }

        private void OnPerksSelectionAvailable(GameModelEvent obj)
        {
            // Releases the held button so repeated feeding stops while perk selection is
            // available.
            OnFeedButtonRelease();
        }

        private void UpdateDragonFeedCounter(bool tween)
        {
            PreviewGrow();
            PreviewJoy();
            PropertyChanged(() => FeedCounter);
            PropertyChanged(() => DragonLevel);
            UpdateFeedButton();
        }

        private void StartDelayTimer()
        {
            _feedingDelayIsOn = true;
            Use<ITimersService>().Subscribe(_dragonAutoFeedTime, FeedDelayIsUp);
        }

        private void FeedDelayIsUp()
        {
            _feedingDelayIsOn = false;
            // Repeats the feed attempt; it runs only if the button is still held.
            _feedResult = Feed();
            PropertyChanged(() => FeedResult);
        }


        protected override void OnDispose()
        {
            // Removes this instance's handlers from the dragon model before base disposal.
            UninitDragon();
            base.OnDispose();
        }
    }
}
