/*
 * Backs one row of the guild help-request dialog: it holds one item definition and exposes its
 * icon, name, request cost, availability and cooldown state as properties for a bound view.
 * SetItem is the entry point. It stores the item, caches the shared-logic CanRequestHelp result,
 * and subscribes to guild cooldown changes, level changes and a one-second timer, which raise
 * property notifications. Several properties (Count, CountVisibility, the storage and amount
 * checks, the button and warning texts) read that cached result, and only SetItem and
 * CanRequestHelp refresh it. Request and speed-up actions are sent as commands keyed by the item
 * id.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;
using Garsatia.Gui;
using UnityEngine;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;
using Guilds.SharedLogic;
using Assets.Scripts.GameData.Definitions.GuildHelp;
using Assets.Scripts.Gui.CrossPromo;

namespace DorraLin.GarsaTia.Guild.HelpRequest
{
    public class HelpRequestItemViewModel : ViewModelBase
    {
        private const string SpeedLabelLocalizationKey = "help_request_speed_up";
        private const string FreeResourceRequestKey = "request";
        private const string PaidResourceRequestKey = "request_with_amount";
        private const string PaidByResourceWarning = "request_payed_by_resource_warning";
        /// <summary>
        /// Resolved once in the constructor, so SpeedUpLabelText keeps the text of the locale
        /// active at creation.
        /// </summary>
        private readonly string _speedUpTextPattern;
        private CanRequestHelpQueryData _canRequestHelpResult;

        /// <summary>
        /// Starts as an empty definition so the getters have an object to read before SetItem
        /// supplies the real one.
        /// </summary>
        private HelpRequestItemDefinition.Item _item = new HelpRequestItemDefinition.Item();

        public HelpRequestItemViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            _speedUpTextPattern = Use<ILocale>().GetString(SpeedLabelLocalizationKey);
        }

        /// <summary>
        /// The paid variant passes the Real amount from the last cached CanRequestHelp result into
        /// the localized text.
        /// </summary>
        internal string RequestButtonText { get { return _item.IsFreeRequest ? Use<ILocale>().GetString(FreeResourceRequestKey) : Use<ILocale>().GetString(PaidResourceRequestKey, _canRequestHelpResult.Real); } }
        internal string ResourcePaidByResourceId { get { return _item.RequestPaidByResource; } }
        internal int ResourcePaidByResourceQuantity { get { return _item.RequestPaidByResourceQuantity; } }
        internal bool ShowPayedByResourceIcon { get { return !_item.IsFreeRequest; } }

        internal string ResourcePaidByTextureName
        {
            get
            {
                if (_item.IsFreeRequest) return string.Empty;
                // Looks the payment resource up among simple resources first and falls back to the
                // general resource table.
                return PaidBySimpleResource ? Use<IDataCenter>().Definitions.SimpleResources.Resources[_item.RequestPaidByResource].IconId : Use<IDataCenter>().Definitions.Resources.Resources[_item.RequestPaidByResource].IconId;
            }
        }

        internal string ResourcePaidByResourceName
        {
            get
            {
                if (_item.IsFreeRequest) return string.Empty;
                return Use<ILocale>().GetString(PaidBySimpleResource ? Use<IDataCenter>().Definitions.SimpleResources.Resources[_item.RequestPaidByResource].Name : Use<IDataCenter>().Definitions.Resources.Resources[_item.RequestPaidByResource].Name);
            }
        }

        internal string ResourcePaidByResourceWarningText
        {
            get
            {
                if (_item.IsFreeRequest) return string.Empty;
                return Use<ILocale>().Get(PaidByResourceWarning, _canRequestHelpResult.Count, ItemName);
            }
        }

        /// <summary>
        /// False for free requests even when the resource id exists among simple resources.
        /// </summary>
        private bool PaidBySimpleResource { get { return !_item.IsFreeRequest && Use<IDataCenter>().Definitions.SimpleResources.Resources.ContainsKey(_item.RequestPaidByResource); } }
        internal double WaitTime
        {
            get
            {
                // No cooldown entry for this item's resource type means there is nothing to wait
                // for.
                if (Cooldown == null)
                    return 0;
                return Cooldown.WaitTime;
            }
        }
        
        internal string SpriteName
        {
            get
            {
                // This id has no icon in either resource table, so a fixed shop sprite is used
                // instead.
                if (_item.ResourceId == "game_balance")
                    return "icon_shop_pile_gold";
                return SimpleResources.ContainsKey(_item.ResourceId) ? SimpleResources[_item.ResourceId].IconId : Resources[_item.ResourceId].IconId;
            }
        }

        internal string ItemName
        {
            get
            {
                return SimpleResources.ContainsKey(_item.ResourceId) ? Use<ILocale>().GetString(SimpleResources[_item.ResourceId].Name) : Use<ILocale>().GetString(Resources[_item.ResourceId].Name);
            }
        }

        internal float WaitedTimePercent
        {
            get
            {
                var cooldown = Cooldown;
                // A missing cooldown or a zero duration counts as fully waited, which also keeps
                // the division below from dividing by zero.
                if (cooldown == null || cooldown.Duration == 0 )
                    return 1;
                // Fraction of the cooldown already elapsed, for example Duration 60 and WaitTime
                // 15 give (60 - 15) / 60 = 0.75.
                return (float)((cooldown.Duration - WaitTime) / cooldown.Duration);
            }
        }
                
        internal int LevelRequired { get { return _item.MinimumLevelAvailable; } }
        internal int Count { get { return _canRequestHelpResult.Count; } }
        /// <summary>
        /// Hidden when the count is zero and also when the player already holds the maximum of this
        /// resource.
        /// </summary>
        internal bool CountVisibility { get { return _canRequestHelpResult.Count > 0 && _canRequestHelpResult.Error.ErrorCode != ErrorCode.ResourceFull; } }
        internal string SpeedUpLabelText { get { return string.Format(_speedUpTextPattern, SpeedUpPrice.ToString("D")); } }
        internal bool IsAvailableDueLevel
        {
            get
            {
                return Use<IDataCenter>().PlayerModel.Level >= _item.MinimumLevelAvailable;
            }
        }

        internal bool IsAvailable
        {
            get
            {
                // Calling CanRequestHelp also refreshes the cached result that Count and the other
                // cache-based properties read.
                var result = CanRequestHelp();
                // A shortage of resources still counts as available, so only other error codes
                // disable the request.
                return result.Error.ErrorCode == ErrorCode.Ok || result.Error.ErrorCode == ErrorCode.NotEnoughResources;
            }
        }

        internal bool IsSpeedUpAvailable
        {
            get
            {
                var resetCooldownResult = CanReleaseHelpCooldown();
                return resetCooldownResult.IsOk() || resetCooldownResult == ErrorCode.NotEnoughResources;
            }
        }
      
        internal bool IsAvailableDueMaximumStorage
        {
            get
            {
                // Reports true when the player is below the item's level, so a full storage is not
                // shown for an item that is still locked.
                return _canRequestHelpResult.Error.ErrorCode != ErrorCode.StorageFull || Use<IDataCenter>().PlayerModel.Level < _item.MinimumLevelAvailable;
            }
        }

        internal bool IsAvailableDueMaximumAmount
        {
            get
            {
                return _canRequestHelpResult.Error.ErrorCode != ErrorCode.ResourceFull;
            }
        }
       
        internal bool ItemRequested { get; private set; }
        internal string WaitTimeAsText { get { return ToolHelper.StringifyTime(WaitTime); } }
        internal bool AskForRealSpendConfirmation { get { return PlayerPreferences.BuyConfirmation; } }
        /// <summary>
        /// Zero when no cooldown runs; otherwise the definition's skip price is rounded, so 12.4
        /// becomes 12.
        /// </summary>
        internal int SpeedUpPrice { get { return Cooldown == null ? 0 : Mathf.RoundToInt(_item.CooldownSkipPrice); } }

        private Dictionary<string, SimpleResourceDefinition> SimpleResources { get { return Use<IDataCenter>().Definitions.SimpleResources.Resources; } }
        private Dictionary<string, ResourceDefinition> Resources { get { return Use<IDataCenter>().Definitions.Resources.Resources; } }
        private ResourceCooldown Cooldown
        {
            get
            {
                if (Use<IDataCenter>().Guild.Local == null || Use<IDataCenter>().Guild.Local.ResourceCooldowns == null)
                    return null;
                // The cooldown is keyed by the item's resource type, not its id, so items sharing
                // a type share one cooldown.
                return Use<IDataCenter>().Guild.Local.ResourceCooldowns.ContainsKey(_item.ResourceType) ? Use<IDataCenter>().Guild.Local.ResourceCooldowns[_item.ResourceType] : null;
            }
        }

        internal string GetLocalizedString(string key)
        {
            return Use<ILocale>().GetString(key);
        }
   
        internal void SetItem(HelpRequestItemDefinition.Item itemDefinition)
        {
            // Must come first, because every step below and every property reads _item.
            _item = itemDefinition;

            // Fills the cached result before NotifyCommonPropertyChanged makes the view read
            // Count.
            CanRequestHelp();

            Binder.BindDictionary<GuildLocal, string, ResourceCooldown>(
                Use<IDataCenter>().Guild.Local,
                m => m.ResourceCooldowns,
                ResourceCooldownsChanged);

            // The level binding is only registered while the item is still locked by level.
            if (!IsAvailableDueLevel)
            {
                Binder.BindProperty<IPlayerModel, int>(
                    Use<IDataCenter>().PlayerModel,
                    m => m.Level,
                    (o, n) =>
                    {
                        PropertyChanged(() => IsAvailableDueLevel);
                        PropertyChanged(() => IsAvailable);
                    }
                );
            }

            NotifyCommonPropertyChanged();

            // The one-second timer is only started when a speed-up is possible at setup time;
            // UpdateTimer releases it once the wait reaches zero.
            if (IsSpeedUpAvailable)
            {
                Use<ITimersService>().Subscribe(1000d, UpdateTimer, false);
                NotifyUnavailablePropertyChanged();
            }
        }

        internal void TryRequestItem()
        {
            // An Ok result leads to the cost warning, and any other result to the warning about
            // the previous request.
            if (Use<IGuildSharedLogicQueries>().HasNonExpiredHelpRequest() == ErrorCode.Ok)
                CreateResourceCostWarning();
            else
                CreatePreviousRequestRemovalWarning();
        }

        internal void RequestItem(bool toogleChecked)
        {
            var args = CreateHelpRequestArguments();
            Use<IGuildSharedLogicCommands>().SendHelpRequest(args);
            // Set right after the command is sent, without checking its outcome.
            ItemRequested = true;

            PropertyChanged(() => ItemRequested);
        }
 
        private GuildHelpRequestArguments CreateHelpRequestArguments()
        {
            return new GuildHelpRequestArguments {ItemId = _item.Id};
        }

        private ReleaseHelpCooldownArguments CreateReleaseHelpCooldownArguments()
        {
            return new ReleaseHelpCooldownArguments {ItemId = _item.Id};
        }

        internal void SpeedUpWaiting()
        {
            // The availability properties are re-notified so the view queries the shared logic
            // again after the cooldown release.
            Use<IGuildSharedLogicCommands>().ReleaseHelpCooldown(CreateReleaseHelpCooldownArguments());
            PropertyChanged(() => IsSpeedUpAvailable);
            PropertyChanged(() => IsAvailable);
        }

        internal void ConfirmSpeedUp(ISpeedUpCompatible iSpeedUpCompatible)
        {
            SpeedUpWaiting();
        }
                
        internal IPlayerModel GetPlayerModel()
        {
            return Use<IDataCenter>().PlayerModel;
        }

        internal void SwitchToMarket()
        {
            // Passes this method to InvokeAction as the action, so whatever the view bound to it
            // handles the switch.
            InvokeAction(SwitchToMarket);
        }

        internal void CreatePreviousRequestRemovalWarning()
        {
            InvokeAction(CreatePreviousRequestRemovalWarning);
        }
    
        internal CanRequestHelpQueryData CanRequestHelp()
        {
            var request = CreateHelpRequestArguments();
            _canRequestHelpResult = Use<IGuildSharedLogicQueries>().CanRequestHelp(request);
            return _canRequestHelpResult;
        }

        internal void CreateResourceCostWarning()
        {
            // Free requests are sent at once; paid ones raise the cost-warning action for the view
            // to confirm.
            if (_item.IsFreeRequest)
                RequestItem(false);
            else
                InvokeAction(CreateResourceCostWarning);
        }

        private void ResourceCooldownsChanged(DictionaryEvent @event, string key, Cooldown item)
        {
            // Only cooldown changes for this item's resource type matter, and the type is compared
            // ignoring case.
            if (key == null) return;
            if (!key.Equals(_item.ResourceType, StringComparison.InvariantCultureIgnoreCase)) return;
            PropertyChanged(() => IsSpeedUpAvailable);
            PropertyChanged(() => IsAvailable);
        }

        private int GetMaximumEnergyRequestAmount(int countInDefinition)
        {
            var energy = Use<IDataCenter>().PlayerModel.EnergyModel;
            // Limits the definition count to the missing energy, for example MaxEnergy 100, Energy
            // 70 and count 50 give 30, and never goes below zero.
            return Mathf.Max(0, Mathf.Min(energy.MaxEnergy - energy.Energy, countInDefinition));
        }
           
        private void NotifyCommonPropertyChanged()
        {
            PropertyChanged(() => SpriteName);
            PropertyChanged(() => ItemName);
            PropertyChanged(() => LevelRequired);
            PropertyChanged(() => Count);
            PropertyChanged(() => IsSpeedUpAvailable);
            PropertyChanged(() => IsAvailableDueLevel);
            PropertyChanged(() => IsAvailable);
        }

        private ErrorCode CanReleaseHelpCooldown()
        {
            return Use<IGuildSharedLogicQueries>().CanReleaseHelpCooldown(CreateReleaseHelpCooldownArguments());
        }

        private void NotifyUnavailablePropertyChanged()
        {
            PropertyChanged(() => WaitTime);
            PropertyChanged(() => SpeedUpLabelText);
        }

        private void UpdateTimer()
        {
            // Once the wait has run out, the timer subscription is released and availability is
            // re-checked; the wait text still gets its final update below.
            if (WaitTime <= 0)
            {
                Use<ITimersService>().TryRelease(this, null);
                PropertyChanged(() => IsSpeedUpAvailable);
                PropertyChanged(() => IsAvailable);
            }
            PropertyChanged(() => WaitTime);
            PropertyChanged(() => SpeedUpLabelText);
        }
    }
}
