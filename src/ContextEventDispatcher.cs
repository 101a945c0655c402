/*
 * Routes storage change batches from shared logic to registered handlers and to GUI actions.
 * DispatchStorageEvents walks each change: entries typed "event" go to ProcessEvent, and named
 * property changes go to handlers whose dot-separated prefix matches the property path. GUI events
 * that arrive before AllowGuiEventProcessing is called are cloned and queued, then replayed in
 * arrival order when it is called. The Changing and Changed events bracket each batch, and
 * failures in a single event or handler are logged without stopping the rest of the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Infrastracture.Services;
using Assets.Scripts.Rewards;

public class ContextEventDispatcher : ServiceBase, IContextEventDispatcher
{
    /// <summary>
    /// Protected clones of GUI events received while _guiEventsAllowed is false; each is released
    /// through the factory after it is replayed.
    /// </summary>
    private readonly List<AJSValue> _tempEvents = new List<AJSValue>();
    private readonly List<HandlerData> _handlers = new List<HandlerData>();
    /// <summary>
    /// Once set by AllowGuiEventProcessing, nothing in this class sets it back to false, so later
    /// events are handled immediately.
    /// </summary>
    private bool _guiEventsAllowed;

    /// <summary>
    /// Pairs a handler with the prefix it was registered for; OnlyInnerChanges excludes changes
    /// whose name equals the prefix exactly.
    /// </summary>
    private class HandlerData
    {
        public HandlerData(string prefix, bool onlyInnerChanges, AContextEventHandler handler)
        {
            Prefix = prefix;
            Handler = handler;
            OnlyInnerChanges = onlyInnerChanges;
        }

        public string Prefix { get; private set; }
        public AContextEventHandler Handler { get; private set; }
        public bool OnlyInnerChanges { get; set; }

        /// <summary>
        /// Produces the prefix followed by " :" and the handler's runtime type name, for logging.
        /// </summary>
        public override string ToString()
        {
            return Prefix + " :" + Handler.GetType().Name;
        }
    }

    public event Action Changing;
    public event Action Changed;

    /// <summary>
    /// A second registration of an equal handler under the same prefix is ignored and logged; the
    /// existing entry keeps its original onlyInnerChanges value.
    /// </summary>
    public void AddHandler(string contextEventPrefix, AContextEventHandler handler, bool onlyInnerChanges = false)
    {
        ValidatePrefix(contextEventPrefix);

        if (_handlers.Any(h => h.Prefix == contextEventPrefix && h.Handler == handler))
        {
            DebugLogs.D.Log("Reinit", "handler is already registred to the same prefix: " + contextEventPrefix);
            return;
        }

        _handlers.Add(new HandlerData(contextEventPrefix, onlyInnerChanges, handler));
    }

    /// <summary>
    /// Rejects any empty dot segment, so "", ".a", "a." and "a..b" all throw, while "a.b" passes.
    /// </summary>
    private static void ValidatePrefix(string contextEventPrefix)
    {
        var segments = contextEventPrefix.Split('.');
        if (segments.Any(p => string.IsNullOrEmpty(p)))
        {
            throw new ArgumentException("Invalid prefix format:" + contextEventPrefix, "contextEventPrefix");
        }
    }

    /// <summary>
    /// Matches are collected first and removed afterwards, because removing from _handlers inside
    /// its own foreach would throw; every equal entry under the prefix is removed.
    /// </summary>
    public void RemoveHandler(string contextEventPrefix, AContextEventHandler handler)
    {
        ValidatePrefix(contextEventPrefix);

        List<HandlerData> toRemove = new List<HandlerData>();
        foreach (var handlerData in _handlers)
        {
            if (handlerData.Prefix == contextEventPrefix && handlerData.Handler == handler)
            {
                toRemove.Add(handlerData);
            }
        }

        if (toRemove.Count > 0)
        {
            foreach (var handlerData in toRemove)
            {
                _handlers.Remove(handlerData);
            }
        }
        else
        {
            DebugLogs.D.Log("SharedLogic", "No handlers with preffix " + contextEventPrefix + " are available for remove");
        }
    }

    /// <summary>
    /// Changing is raised before the first change and Changed after the last, so listeners can
    /// treat a whole batch as one update.
    /// </summary>
    public void DispatchStorageEvents(AJSValue changes)
    {
        if (changes == null || changes.IsNull)
        {
            DebugLogs.D.Log("SharedLogic", "DispatchStorageEvents: no changes");
            return;
        }

        var changesList = changes.ToList();

        if (Changing != null) Changing.Invoke();

        foreach (var c in changesList)
        {
            // Event entries are processed and skipped from property dispatch even when
            // ProcessEvent throws, since the exception is logged and the loop continues.
            if (c.HasProperty("type") && c["type"].AsString == "event")
            {
                try
                {
                    ProcessEvent(c);
                }

                catch (Exception e)
                {
                    DebugLogs.D.LogException("Common", e);
                }
                continue;
            }
            var prop = c.HasProperty("name") ? c["name"].AsString : null;
            // A missing "newValue" is passed on as null, so handlers must accept a null new value.
            var value = c.HasProperty("newValue") ? c["newValue"] : null;

            // Entries without a usable name cannot be matched to a prefix and are dropped.
            if (string.IsNullOrEmpty(prop))
            {
                continue;
            }

            OnContextChange(new ContextEvent(prop, value));
        }

        if (Changed != null) Changed.Invoke();
    }

    /// <summary>
    /// The flag is set before the replay so that ProcessEvent handles each queued event instead of
    /// queuing it again, which would also modify _tempEvents during the foreach.
    /// </summary>
    public void AllowGuiEventProcessing()
    {
        _guiEventsAllowed = true;
        foreach (var @event in _tempEvents)
        {
            try
            {
                ProcessEvent(@event);
            }
            catch (Exception e)
            {
                DebugLogs.D.LogException("Common", e);
            }
            finally
            {
                // Releasing in finally ensures a clone is returned to the factory even when
                // processing it throws.
                this.Use<IConfig>().Factory.ReleaseObject(@event);
            }
        }
        _tempEvents.Clear();
    }

    /// <summary>
    /// Before GUI processing is allowed, this stores a clone instead of acting, so the caller
    /// returns without side effects and the event runs later.
    /// </summary>
    private void ProcessEvent(AJSValue change)
    {
        if (change == null)
        {
            throw new ArgumentNullException("change");
        }

        if (!_guiEventsAllowed)
        {
            var cloned = Scripts.Common.Helpers.JsHelper.JSValueUtil(this.Use<IConfig>().Factory).Clone(change);
            // The clone is protected so the factory keeps it while it sits in the queue;
            // AllowGuiEventProcessing releases it.
            this.Use<IConfig>().Factory.ProtectObject(cloned);
            _tempEvents.Add(cloned);
            return;
        }

        var name = change.HasProperty("name") ? change["name"].AsString : null;
        var value = change.HasProperty("newValue") ? change["newValue"] : null;

        if (name == null)
        {
            throw new Exception("DS event has no name");
        }

        // Names not listed here fall through the switch and are ignored without error.
        switch (name)
        {
            case "show_window": ShowWindow(value); break;
            case "show_effect": ShowEffect(value); break;
            case "quest_accepted":
                UserEventLog.LogEvent(UserEventType.quest_accepted, null, value.AsString);
                break;
            case "show_tournament_rezult_dialog":
                UserEventLog.LogEvent(UserEventType.quest_accepted, null, value.AsString);
                break;
            case "iap_pack_forge_item":
                // Looks for a forge item in any of the listed states; when none is found, no
                // dialog opens.
                int? forgeId = this.Use<ISharedLogicQuery>().Map.GetItemByTypeAndState("forge", 2, 3, 4, 5);
                if (forgeId.HasValue)
                {
                    ForgeMapObjectModel forgeModel = ((ForgeMapObjectModel) Locator.GlobalModel.ModelsPool.GetObjectModel(forgeId.Value));

                    // Opens the armory storage for that forge and scrolls it to the item id
                    // carried in the event value.
                    GuiManager.I.CreateView<DialogArmoryMediatorBase>()
                             .InitStorage(forgeModel, ForgeItemTypes.Armor)
                             .ScrollToItemId(value.AsInt);
                }
                break;
            case "publish":
                Publish(value); break;
        }
    }

    /// <summary>
    /// Requires "reason". A string params value is passed through unchanged, an object is flattened
    /// to a dictionary, and missing params become an empty string.
    /// </summary>
    private void Publish(AJSValue value)
    {
        if (!value.HasProperty("reason"))
        {
            throw new Exception("Publish action must have a reason");
        }

        string reason = value["reason"].AsString;

        if (value.HasProperty("params"))
        {
            var parameters = value["params"];

            if (parameters.IsString)
            {
                PublishHelper.PublishStory(reason, parameters.AsString);
            }
            else if (parameters.IsObject)
            {
                // Only top-level string, number and bool properties are accepted; a nested object,
                // array or null property rejects the whole publish before anything is sent.
                var paramsDict = new Dictionary<string, object>();
                var allKeys = parameters.GetPropertyNames();
                foreach (var key in allKeys)
                {
                    var param = parameters[key];
                    if (param.IsString)
                    {
                        paramsDict[key] = param.AsString;
                    }
                    else if (param.IsNumber)
                    {
                        paramsDict[key] = param.AsNumber;
                    }
                    else if (param.IsBool)
                    {
                        paramsDict[key] = param.AsBool;
                    }
                    else
                    {
                        throw new Exception("Unsupported param " + param);
                    }
                }
                PublishHelper.PublishStory(reason, paramsDict);
            }
            else
            {
                throw new Exception("Invalid params");
            }
        }
        else
        {
            PublishHelper.PublishStory(reason, string.Empty);
        }
    }

    /// <summary>
    /// Requires a non-empty "window_name"; "window_params" may be absent, and each case decides
    /// whether that is an error.
    /// </summary>
    private void ShowWindow(AJSValue value)
    {
        string windowName = value.HasProperty("window_name") ? value["window_name"].AsString : null;

        if (string.IsNullOrEmpty(windowName))
        {
            throw new Exception("No window name in ShowWindow event");
        }

        AJSValue windowParams = value.HasProperty("window_params") ? value["window_params"] : null;

        switch (windowName)
        {
            case "DialogAdReward":
                if (null == windowParams)
                {
                    throw new Exception("No window_params for DialogADReward event");
                }
                // reward_id is read after the null check; resources and map_items are handed to
                // ParseRewards without further checks.
                int rewardId = windowParams["reward_id"].AsInt;

                DebugLogs.D.Log("SharedLogic", "ShowWindow - DialogAdReward: " + rewardId);
                var resources = windowParams["resources"];
                var mapItems = windowParams["map_items"];
                                              
                UserEventLog.LogEvent(UserEventType.ad_reward, null, this.Use<IConfig>().BuildTypeId.ToString(), rewardId.ToString(), "delivered");

                // The rewards are parsed here and the window is enqueued, so it appears in the
                // order the ad reward service sets.
                RecievedRewardsData rewards = this.Use<IRewardsHelper>().ParseRewards(resources, mapItems);
                this.Use<IAdReward>().EnqueueRewardWindow(rewards);
                break;
            case "DialogPromoReward":
                if (null == windowParams)
                {
                    throw new Exception("No window_params for DialogPromoReward event");
                }
                int offerId = windowParams["reward_id"].AsInt;

                DebugLogs.D.Log("SharedLogic", "ShowWindow - DialogPromoReward: " + offerId);
                var resourcesPromo = windowParams["resources"];
                var mapItemsPromo = windowParams["map_items"];

                UserEventLog.LogEvent(UserEventType.ad_reward, null, this.Use<IConfig>().BuildTypeId.ToString(), offerId.ToString(), "delivered");

                // The rewards are parsed immediately, but the dialog waits until cross-promo
                // status is received; if no received offer has ID equal to offerId, the rewards
                // are not shown.
                RecievedRewardsData promoRewards = this.Use<IRewardsHelper>().ParseRewards(resourcesPromo, mapItemsPromo);
                this.Use<ICrossPromo>().WhenStatusRecieved(status =>
                {
                    Offer offer = this.Use<ICrossPromo>().ReceivedOffers.FirstOrDefault(p => p.ID == offerId);
                    if (offer == null)
                    {
                        return;
                    }

                    var rewardDialog = this.Use<IGuiManager>().CreateView<PromoRewardDialogMediator>();
                    rewardDialog.ViewModel.RecievedRewardsData = promoRewards;
                    rewardDialog.ViewModel.Offer = offer;
                });
                break;
            case "HatchAction":
                // Unlike the reward dialogs, missing params here skip the dialog silently instead
                // of throwing.
                if (null != windowParams)
                {
                    this.Use<IGuiManager>().CreateView<DialogHatchActionMediator>()
                             .Init(windowParams["item_id"].AsInt);
                }
                break;
            case "QuestComplete":
                if (null == windowParams)
                {
                    throw new Exception("No window_params for QuestComplete event");
                }

                string questId = windowParams["quest_id"].AsString;
                string questDesc = windowParams["description"].AsString;
                // The dialog is suppressed only when both conditions hold: the old tutorial is
                // active and the quest id is "get_friend"; any other quest, or "get_friend"
                // outside the tutorial, is shown.
                if (!TutorialModel.InTutorialOld || questId != "get_friend")
                {
                    // ShowMethod.Queued lets several quest completions in one batch display one
                    // after another.
                    this.Use<IGuiManager>().ShowDialog<DialogQuestCompleteMediator>(null, null, ShowMethod.Queued, dialog =>
                        dialog.InitNormalQuest(questId, questDesc)
                    );
                }
                break;
            case "OkDialog":
                break;
            case "TournamentResultDialog":
                OnTournamentWindowEventReceived(windowParams);
                break;
            case "DragonRankChangeDialog":
                if (windowParams != null)
                {
                    // Here windowParams is an array of item ids; each is mapped to the battle
                    // dragon with that ItemId, in array order.
                    List<DragonObjectModel> dragonModels = new List<DragonObjectModel>();

                    for (int dragoinIdx = 0; dragoinIdx < windowParams.Size; dragoinIdx++)
                    {
                        // An id with no matching battle dragon adds null to the list because
                        // FirstOrDefault returns null.
                        dragonModels.Add(Locator.GlobalModel.ModelsPool.BattleDragons.FirstOrDefault(x => x.ItemId == windowParams[dragoinIdx].AsInt));
                    }

                    this.Use<IGuiManager>().CreateView<DLFDialogDragonNewRankMediator>().Init(dragonModels);
                }
                break;
            case "DLFDialogTournamentRewards":
                
                // windowParams is passed through as is, including null when it is absent.
                this.Use<IGuiManager>().CreateView<DLFDialogTournamentRewardsMediator>().Init(windowParams);
				
				break;
        }
    }

    /// <summary>
    /// Reads three bonus values, hides the battle HUD blocker, then shows the result screen; the
    /// win layout is used only when the current battle status is Victory, and every other status
    /// gets the lose layout.
    /// </summary>
    private void OnTournamentWindowEventReceived(AJSValue windowParams)
    {
        int tournamentBonus = windowParams["tournament_bonus"].AsInt;
        int winStreakBonus = windowParams["win_streak_bonus"].AsInt;
        int battleFuryBonus = windowParams["battle_fury_bonus"].AsInt;

        var screenBattleHUDLogic = this.Use<DLFBattleManagerViewController>().mDLFScreenBattleHUDMediator;
        screenBattleHUDLogic.ShowBlocker(false, false);
        this.Use<IGuiManager>().CreateView<DLFScreenTournamentBattleResultMediator>().Show(new DLFScreenTournamentBattleResultMediator.TournamentBattleResultParams {
            Type = (Locator.Player.Battles.CurrentBattle.BattleStatus == BattleStatus.Victory ? DLFScreenTournamentBattleResultMediator.TournamentResultDialogType.WinType : DLFScreenTournamentBattleResultMediator.TournamentResultDialogType.LoseType),
            WinStreakBonus = winStreakBonus,
            BattleFuryBonus = battleFuryBonus,
            TournamentBonus = tournamentBonus,
        });
    }

    /// <summary>
    /// Needs an object with item_id and effect_id. Defaults of count -1, layer 0 and typeId null
    /// apply when params is absent or null.
    /// </summary>
    private void ShowEffect(AJSValue value)
    {
        if (!value.IsObject || !value.HasProperty("item_id") || !value.HasProperty("effect_id"))
            throw new Exception("Bad object");

        int count = -1;
        int layer = 0;
        string typeId = null;

        if (value.HasProperty("params") && !value.GetProperty("params").IsNull)
        {
            AJSValue paramsValue = value.GetProperty("params");
            // goods_number is used only when it is numeric; a string value leaves count at -1.
            if (paramsValue.HasProperty("goods_number") && paramsValue.GetProperty("goods_number").IsNumber)
            {
                count = paramsValue.GetProperty("goods_number").AsInt;
            }

            if (paramsValue.HasProperty("layer"))
                layer = paramsValue.GetProperty("layer").AsInt;

            if (paramsValue.HasProperty("type_id"))
                typeId = paramsValue.GetProperty("type_id").AsString;
        }

        this.Use<EffectManager>().ShowEffect(value.GetProperty("item_id").AsInt,
                                 value.GetProperty("effect_id").AsString,
                                 count, typeId, layer);
        // The coin sound plays after every shown effect, whatever effect_id is.
        FxSoundManager.Instance.SoundManager.Play("collect_coin");
    }

    /// <summary>
    /// A handler with prefix "a.b" matches "a.bc" never, matches "a.b.c" always, and matches "a.b"
    /// only when OnlyInnerChanges is false. The handler receives the full split path, for example
    /// ["a","b","c"].
    /// </summary>
    private void OnContextChange(ContextEvent _event)
    {
        // ToList snapshots the matches, so a handler that adds or removes handlers during dispatch
        // does not disturb this loop.
        var foundHandlers = _handlers.Where(p => (!p.OnlyInnerChanges && _event.PropName == p.Prefix) || _event.PropName.StartsWith(p.Prefix + ".")).ToList();
        foreach (var data in foundHandlers)
        {
            var path = _event.PropName.Split('.');

            try
            {
                data.Handler.HandleContextEvent(path, _event.NewValue);
            }
            catch (Exception e)
            {
                DebugLogs.D.LogException("Common", e);
            }
        }
    }

    public void Reset()
    {
        // Only coroutines started for this object are stopped; handlers, queued events and the GUI
        // flag are left unchanged.
        this.Use<CoroutineDispatcher>().StopForObject(this);
    }
}
