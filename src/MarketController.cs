/*
 * Builds the list of market-visible object type ids grouped by category, then routes a purchase
 * request through a chain of checks before dispatching to a buy routine for that definition type,
 * which switches tools or opens dialogs. The checks are parent buildings, island speed-up or
 * blocking buildings, count limits, cost, pack redirection, and essence and price confirmation.
 * The purchase chain runs on callbacks: CheckEssences and CheckUserConfirmRealPrice each either
 * continue at once or wait for a dialog, and BuyBegin and BuyEnd fire only around the final
 * dispatch. Upgrades and island speed-ups follow the same pattern, where confirming a yes/no
 * dialog performs the work. ChangeTab either opens the market dialog or, when one is already open,
 * raises ChangeShopTab so that dialog switches tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MarketController : ServiceBase, IViewService, IMarketController
{
    /// <summary>
    /// Set in OnContainerSet only after Initialize has filled the lists, and null before that.
    /// </summary>
    public static IMarketController I { get; private set; }

    /// <summary>
    /// Unlike the other events it has no empty default handler, so Close checks it for null before
    /// raising it.
    /// </summary>
    public event Action CloseDialog;
    /// <summary>
    /// The empty default handler lets BuyItem raise it without a null check; it fires just before
    /// the buy routine for the definition type runs.
    /// </summary>
    public event Action BuyBegin = () => { };
    /// <summary>
    /// Raised with the purchased definition after the buy routine returns; not raised when a check
    /// stops the purchase or when the definition type is unknown and an exception is thrown.
    /// </summary>
    public event Action<BaseDefinition> BuyEnd = (def) => { };

    /// <summary>
    /// Raised on every ChangeTab call, whether the market dialog is newly shown or already open.
    /// </summary>
    public event Action MarketOpened = () => { };
    /// <summary>
    /// Arguments are tab, currency type and the item id to select; raised by ChangeTab only when a
    /// market dialog is already open.
    /// </summary>
    public event Action<string, string, string> ChangeShopTab;

    /// <summary>
    /// Type ids of object definitions that passed IMarketHelper.CheckForShow, in the order they
    /// appear in Definitions.Defs.
    /// </summary>
    public List<string> MarketElementsTypeIds { get; private set; }
    /// <summary>
    /// The same ids keyed by category; a definition with a null category is in
    /// MarketElementsTypeIds but in no category list.
    /// </summary>
    public Dictionary<string, List<string>> ItemsTypeIdsByCategory { get; private set; }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        Initialize();
        I = this;
    }

    public void Initialize()
    {
        Definitions defs = Use<IDataCenter>().Definitions;
        // Fresh collections on each call, so running Initialize again replaces the lists rather
        // than appending to them.
        MarketElementsTypeIds = new List<string>();
        ItemsTypeIdsByCategory = new Dictionary<string, List<string>>();

        foreach (BaseDefinition def in defs.Defs)
        {
            if (def == null)
            {
                continue;
            }
            // Definitions that are not ObjectDefinition are skipped and never listed.
            var objectDef = def as ObjectDefinition;
            if (objectDef != null)
            {
                if (!Use<IMarketHelper>().CheckForShow(objectDef))
                {
                    continue;
                }
                MarketElementsTypeIds.Add(def.TypeId);

                string category = def.Category;
                if (category != null)
                {
                    // Category lists are created on first use; two definitions in category A and
                    // one in B give {A: [id1, id2], B: [id3]}.
                    if (!ItemsTypeIdsByCategory.ContainsKey(category))
                    {
                        ItemsTypeIdsByCategory.Add(category, new List<string>());
                    }
                    ItemsTypeIdsByCategory[category].Add(def.TypeId);
                }
            }
        }
    }

    /// <summary>
    /// Looks the id up in Definitions and buys with needConfirmGameBalance left false.
    /// </summary>
    public void BuyItem(string typeId)
    {
        BuyItem(Use<IDataCenter>().Definitions.GetDefinition<BaseDefinition>(typeId));
    }

    /// <summary>
    /// Checks run in a fixed order and the method stops at the first one that opens a dialog or
    /// redirects. The order is parent buildings, island speed-up, blocking buildings, max count,
    /// cost, then packs. Remaining definitions go through the essence and confirmation callbacks.
    /// </summary>
    public void BuyItem(BaseDefinition productDef, bool needConfirmGameBalance = false)
    {
        Debug.Log(string.Format("BuyItem: {0}, confirm: {1}", productDef, needConfirmGameBalance));
        // Each as-cast yields null for a non-matching type, so each later block runs only for its
        // own kind of definition.
        var objectDef = productDef as ObjectDefinition;
        var islandDef = productDef as IslandDefinition;
        var packDef = productDef as PackDefinition;

        if (objectDef != null)
        {   // require parent buildings
            // A non-null result is the type id of a building that must be bought first; the market
            // is switched to select that building instead of buying.
            string parent = CheckBuildings(objectDef);
            if (parent != null)
            {
                ChangeTab(null, null, parent);
                return;
            }
        }

        if (islandDef != null)
        {
            // When an island of this type already exists on the map, the request turns into a
            // speed-up or free summon of that island.
            if (CheckSpeedUpIsland(islandDef))
            {
                return;
            }

            if (NeedToMoveBuildingsFirst(islandDef))
            {
                return;
            }
        }

        if (objectDef != null)
        {
            // Both checks show their own dialog when they fail.
            if (!CheckMaxCount(objectDef))
            {
                return;
            }

            if (!CheckCost(objectDef))
            {
                return;
            }
        }

        IDataCenter dataCenter = Use<IDataCenter>();
        if (packDef != null)
        {
            // The pack passed in is not used further; the active pack for the player's level is
            // looked up instead.
            PackDefinition pack = dataCenter
                .Definitions.PacksDefinition.GetActivePack(dataCenter.PlayerModel.Level);

            if (pack == null)
            {
                return;
            }

            // Maps each real-currency IAP entry of the active pack to its market item so the
            // entries can be ranked.
            List<MarketItemDefinition> realPacks = pack.IapInfos[MarketCategoriesFilters.Reals].Values
                .Select(obj => dataCenter.Definitions.Market.GetItemDef(obj.ProductId)).ToList();
            // Sorts descending by GetReward(1); rewards 50, 200 and 100 end up ordered 200, 100,
            // 50, so realPacks[0] holds the largest.
            realPacks.Sort((t1, t2) =>
                {
                    if (t1.GetReward(1) < t2.GetReward(1))
                    {
                        return 1;
                    }
                    if (t1.GetReward(1) > t2.GetReward(1))
                    {
                        return -1;
                    }
                    return 0;
                });

            // The market opens with this item selected rather than buying it directly.
            MarketItemDefinition itemDef = realPacks[0];
            ChangeTab(null, null, itemDef.TypeId);
            return;
        }

        // The bool given to the callback is whether the player accepted paying with essences; it
        // is false when no essence dialog was needed.
        CheckEssences(productDef, (acceptedToBuyEssenses) =>
        {
            CheckUserConfirmRealPrice(dataCenter, productDef, needConfirmGameBalance, () =>
            {
                // Checked inside the callback because confirmation can come later from a dialog,
                // after a scene load may have begun.
                if (Use<IScenesController>().State == LoadingSceneSate.Loading)
                {
                    return;
                }

                var mapObjectDef = productDef as MapObjectDefinition;
                var marketDef = productDef as MarketItemDefinition;
                var dragonDef = productDef as DragonDefinition;

                BuyBegin();

                // MapObjectDefinition is tested first, so a definition matching several casts is
                // bought as a map object.
                if (mapObjectDef != null)
                {
                    BuyMapObject(mapObjectDef, acceptedToBuyEssenses);
                }
                else if (islandDef != null)
                {
                    BuyIsland(islandDef);
                }
                else if (marketDef != null)
                {
                    BuyMarketItem(marketDef);
                }
                else if (dragonDef != null)
                {
                    BuyDragon(dragonDef);
                }
                else
                {
                    throw new Exception("Unknown type of def " + productDef);
                }

                BuyEnd(productDef);
            });
        });
    }

    /// <summary>
    /// Returns true and shows a dialog when IMarketHelper reports that a building must be moved
    /// before the island can be bought. Confirming selects the first such building and navigates
    /// the map to it.
    /// </summary>
    private bool NeedToMoveBuildingsFirst(IslandDefinition islandDef)
    {
        string requiredFlyingBuilding;
        if (!Use<IMarketHelper>().NeedToMoveBuildingsToBuy(islandDef, out requiredFlyingBuilding))
        {
            return false;
        }

        string title = Locale.Instance.GetString("island_cant_unlock");
        string message = string.Format(Locale.Instance.GetString("island_need_move_building_to_unlock"),
            Locale.Instance.GetString(requiredFlyingBuilding));

        // Read when the dialog opens, so navigation targets the building that was first at that
        // moment.
        int itemId = Use<IMarketHelper>().GetNeedToMoveBuildings().First();
        var dlg = CreateYesNoDialog(() =>
            {
                INavigationService navigation = Use<INavigationService>();
                navigation.SelectObject(itemId);
                navigation.TryNavigateToMapObject();
                Close();
            });

        dlg.InitYesNo(title, message, "go_to", "close");

        return true;
    }

    /// <summary>
    /// Returns the type id of the building the player should buy first, or null when nothing blocks
    /// the purchase; only a MapItem disable code triggers the lookup. When the parent has
    /// RecursivelyLookingRestriction the search walks up. If A needs B and B needs C, the result is
    /// C, or B when B itself needs nothing.
    /// </summary>
    private string CheckBuildings(ObjectDefinition definition)
    {
        string title;
        DisableCode code = Use<IMarketHelper>().CheckForAvailable(definition, out title);

        if (code != DisableCode.MapItem)
        {
            return null;
        }

        string parentId;
        Use<IMarketHelper>().CheckForNeedBuildings(definition, out title, out parentId);
        if (parentId == null)
        {
            return null;
        }

        var parentDef = Use<IDataCenter>().Definitions.GetDefinition(parentId);
        if (parentDef.RecursivelyLookingRestriction && parentDef is ObjectDefinition)
        {
            string needGrandPa = CheckBuildings(parentDef as ObjectDefinition);
            return needGrandPa ?? parentId;
        }

        return parentId;
    }

    /// <summary>
    /// Starts egg placement. The callback receives the chosen nursery id, closes all dialogs,
    /// rechecks the map-item cost, then runs the buy_egg tool once before returning to the click
    /// tool.
    /// </summary>
    private void BuyDragon(DragonDefinition def)
    {
        IEggHelper eggHelper = Use<IEggHelper>();
        
        eggHelper.PlaceEgg((nurceryId) =>
        {
            Close(true);
            var cost = Use<IDataCenter>().Definitions.GetMapItemBuyCost(def.TypeId);
            // If resources no longer suffice, the callback returns silently after the dialogs have
            // already been closed.
            if (!IsEnoughResToBuyMapItem(cost))
            {
                return;
            }

            const string key = "nursery_id";
            var args = new Dictionary<string, object>
            {
                { "type_id", def.TypeId },
                { key, nurceryId }
            };
            
                        
            IToolManager toolManager = Use<IToolManager>();
            // Switch, set target and confirm run in sequence so buy_egg acts on the type_id and
            // nursery_id dictionary; switching to click afterwards leaves the normal tool active.
            toolManager.SwitchTool("buy_egg");
            toolManager.SetTarget(args);
            toolManager.ConfirmTool();
            toolManager.SwitchTool("click");
            eggHelper.MoveToNursery();
        }, null, true);
    }

    /// <summary>
    /// Notifies CloseDialog listeners and, when allWindows is set, also closes every dialog through
    /// GuiManager.
    /// </summary>
    private void Close(bool allWindows = false)
    {
        if (CloseDialog != null)
        {
            CloseDialog();
        }

        if (allWindows)
        {
            GuiManager.I.Dialog.CloseAll(true);
        }
    }

    /// <summary>
    /// Builds the confirmation text from the next level's name when none is given, using a separate
    /// string for nurseries and storages. It then delegates to the cost-based overload with
    /// UpgradeMapObject as the confirm action.
    /// </summary>
    public void InitUpgrade(IMapObjectModel model, Action onSuccess,
        string dialogYesNoText = null, Action onCancel = null)
    {
        MapObjectDefinition objectDef = model.Definition;
        if (dialogYesNoText == null)
        {
            bool specialCase = objectDef is NurseryDefinition || objectDef is StorageDefinition;
            string localizedSubstring = specialCase ? "upgrade_dialog_1_1" : "upgrade_dialog_1";
            dialogYesNoText = string.Format(Locale.Instance.GetString(localizedSubstring), objectDef.UpgradeTypeDef.Name);
        }

        Action<GameCurrency> onConfirm = (currency) =>
            UpgradeMapObject(model, currency, onSuccess);

        InitUpgrade(objectDef.UpgradeTypeDef.BuyCost,
            objectDef.SellCost, objectDef.UpgradeTypeDef.UpgradeBonusDescriptions,
            dialogYesNoText, onConfirm, onCancel);
    }

    /// <summary>
    /// A non-empty Resources list on the upgrade cost selects the bonus dialog; otherwise a plain
    /// yes/no dialog with the currency price is shown. onCancel reaches only the yes/no path.
    /// </summary>
    public void InitUpgrade(CostDefinition buyDefinition, CostDefinition sellDefinition,
        List<string> upgradeBonuses,string dialogYesNoText, Action<GameCurrency> onConfirm, Action onCancel)
    {
        if (!buyDefinition.Resources.IsEmpty)
        {
            ShowUpgradeDialogWithBonuses(buyDefinition, sellDefinition, upgradeBonuses, onConfirm);
        }
        else
        {
            ShowUpgradeConfirmationDialog(buyDefinition, sellDefinition, dialogYesNoText, onConfirm, onCancel);
        }
    }

    private void ShowUpgradeConfirmationDialog(CostDefinition buyDefinition, CostDefinition sellDefinition,
        string dialogYesNoText, Action<GameCurrency> onConfirm, Action onCancel)
    {
        // The price charged is the next level's cost minus the current level's sell cost; for
        // example 500 minus 200 gives 300.
        GameCurrency currency = buyDefinition.Cost - sellDefinition.Cost;
        string title = Locale.Instance.GetString("upgrade_title");
        string okBtnText = Locale.Instance.GetString("upgrade_dialog_2");
        Action OnConfirmFunc = () =>
        {
            IDataCenter d = Use<IDataCenter>();
            // Affordability is checked when the player confirms, not when the dialog opens.
            if (!d.PlayerModel.CanBuy(currency))
            {
                ShowNotEnoughCurrencyDialog(currency);
            }
            else
            {
                onConfirm(currency);
            }
        };

        var dialog = CreateYesNoDialog(OnConfirmFunc, onCancel);
        dialog.InitYesNo(title, dialogYesNoText, okBtnText, currency, null,
            false, "yes", "no", true);
    }

    private static void ShowUpgradeDialogWithBonuses(CostDefinition buyDefinition, CostDefinition sellDefinition, 
        List<string> upgradeBonuses, Action<GameCurrency> onConfirm)
    {
        DialogUpgradeForEssencesMediator dialog = GuiManager.I.ShowDialog<DialogUpgradeForEssencesMediator>();
        dialog.Init(buyDefinition, sellDefinition, upgradeBonuses);
        // Only a successful buy calls onConfirm; no cancel handler is attached here.
        dialog.onBuySuccess += onConfirm;
    }

    /// <summary>
    /// Sets up the upgrade tool on the object's view. If the upgraded object has a different size,
    /// the placement screen is shown and onSuccess is not called here. Otherwise the tool is
    /// switched back to click and onSuccess runs at once.
    /// </summary>
    private void UpgradeMapObject(IMapObjectModel model, GameCurrency currency, Action onSuccess = null)
    {
        IMapView map = Use<IMapView>();
        IToolManager toolManager = Use<IToolManager>();

        // With no view for the item nothing is upgraded and onSuccess is never called.
        var view = map.GetView(model.ItemId) as IMapObjectView;
        if (view == null)
        {
            return;
        }

        if (view.GameInstance != null)
        {
            Clickable clickable = view.Clickable;
            if (clickable != null)
            {
                clickable.Deselect();
            }
        }

        // Cancelling first clears any tool in progress before the upgrade tool takes the target.
        toolManager.CancelTool();
        toolManager.SwitchTool("upgrade");

        var tool = toolManager.CurrentTool as UpgradeTool;
        if (tool != null)
        {
            // Any positive real_balance in the price marks the upgrade as paid with real balance.
            tool.BuyForRealBalance = currency.Get("real_balance") > 0;
        }

        toolManager.SetTarget(view);

        if (!view.IsUpgradedSizeSame())
        {
            GuiManager.I.ShowScreen<ScreenPlaceMapObjectMediator>(false)
                .Init(ToolButton.CONFIRM | ToolButton.CANCEL, model.Definition);
        }
        else
        {
            toolManager.SwitchTool("click");
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
    }

    /// <summary>
    /// Returns false when there is no next level, when the player is below MinAvailableLevel, or
    /// when any NeedBuildings type has zero objects on the map. Otherwise it defers to the model's
    /// own upgradable state.
    /// </summary>
    public bool CanUpgrade(IMapObjectModel model)
    {
        IDataCenter dataCenter = Use<IDataCenter>();
        MapObjectDefinition nextLevelDef = model.Definition.UpgradeTypeDef;

        if (nextLevelDef == null)
        {
            return false;
        }

        if (nextLevelDef.Restrictions != null)
        {
            IGameObjectsPool pool = dataCenter.ModelsPool;
            IPlayerModel player = dataCenter.PlayerModel;

            if (nextLevelDef.Restrictions.MinAvailableLevel != null &&
                nextLevelDef.Restrictions.MinAvailableLevel.Value > player.Level)
            {
                return false;
            }

            if (nextLevelDef.Restrictions.NeedBuildings != null)
            {
                foreach (string needTypeId in nextLevelDef.Restrictions.NeedBuildings)
                {
                    if (pool.NumObjectsOfMapType(needTypeId) == 0)
                    {
                        return false;
                    }
                }
            }
        }
        return model.IsInUpgradableState();
    }

    /// <summary>
    /// Throws on null; otherwise compares the player's values with the map-item buy cost for the
    /// type.
    /// </summary>
    public bool IsEnoughResToBuyDef(ObjectDefinition def)
    {
        if (def == null)
        {
            throw new ArgumentNullException("def");
        }

        var cost = Use<IDataCenter>().Definitions.GetMapItemBuyCost(def.TypeId);
        return IsEnoughResToBuyMapItem(cost);
    }

    /// <summary>
    /// Confirming opens the Treasures tab filtered by the first currency the cost contains, then
    /// runs confirm.
    /// </summary>
    public void ShowNotEnoughCurrencyDialog(GameCurrency currency, Action confirm = null,
        bool backButtonToStage0 = true, bool controlCamera = true)
    {
        Action onSuccess = () =>
        {
            ChangeTab(MarketCategories.Treasures, CostToType(currency), null, backButtonToStage0, controlCamera);
            if (confirm != null)
            {
                confirm();
            }
        };

        var dlg = CreateYesNoDialog(onSuccess);
        dlg.InitNotEnoughResource(currency);
    }

    /// <summary>
    /// Outside the editor a wait dialog is shown in front and given the buyer; the purchase itself
    /// uses the item's type id and price point.
    /// </summary>
    private void BuyMarketItem(MarketItemDefinition marketDef)
    {
        IBuyWealth buyer = Use<IBuyWealth>();

        if (!Application.isEditor)
        {
            var waitDialog = GuiManager.I.ShowDialog<DialogPurchaseWaitMediator>(null, null, ShowMethod.AddFront);
            waitDialog.ViewModel.BuyWealthHandler = buyer;
        }

        if (buyer != null)
        {
            buyer.Buy(marketDef.TypeId, marketDef.Pricepoint);
        }
    }

    /// <summary>
    /// Closes all dialogs, arms the buy tool for the type id and shows the placement screen with
    /// confirm, cancel and rotate buttons; buyEssences marks the tool to pay with real balance.
    /// </summary>
    private void BuyMapObject(MapObjectDefinition def, bool buyEssences = false)
    {
        Close(true);

        IToolManager toolManager = Use<IToolManager>();
        toolManager.SwitchTool("buy");

        var tool = toolManager.CurrentTool as BuyTool;
        if (tool != null)
        {
            tool.BuyForRealBalance = buyEssences;
        }

        toolManager.SetTarget(def.TypeId);

        GuiManager.I.ShowScreen<ScreenPlaceMapObjectMediator>(false)
            .Init(ToolButton.CONFIRM | ToolButton.CANCEL | ToolButton.ROTATE, def);
    }

    /// <summary>
    /// Closes all dialogs before issuing the shared buy command.
    /// </summary>
    private void BuyIsland(IslandDefinition def)
    {
        Close(true);
        SharedLogicCommands.BuyIsland(def.TypeId, true);
    }

    /// <summary>
    /// A GROWING island gets a paid speed-up dialog; an island in any other state is summoned for
    /// free at once.
    /// </summary>
    public void TrySpeedUpIsland(IslandObjectModel model)
    {
        if (model.StateId == IslandState.GROWING)
        {   // paid landing
            TimeSpan timeLeft = model.GetTimeLeft();
            // The cost is one unit per started hour, so 2h10m costs 3 and 45 minutes costs 1.
            int speedUpCost = Mathf.CeilToInt((float)timeLeft.TotalHours);
            string timeString = ToolHelper.StringifyTime(timeLeft.TotalMilliseconds, ToolHelper.DIALOG_TIME_SCHEMA);

            string dialogTitle = Locale.Instance.GetString("speed_up_title");
            string dialogMessage = string.Format(Locale.Instance.GetString("speed_up_summon"), timeString);
            string costsLabelText = Locale.Instance.GetString("speed_up_cost");

            // speedUpCost is captured when the dialog opens, so the price stays fixed while the
            // countdown text changes.
            DialogYesNoMediator dialog = CreateYesNoDialog(() => TrySpeedUpIsland(model.TypeId, model.ItemId, speedUpCost), null, true);

            dialog.InitYesNo(dialogTitle, dialogMessage, costsLabelText, speedUpCost, DialogYesNoMediator.CostType.RealBalance,
                Locale.Instance.GetString("confirmation_ask_description"), false, "yes", "no", true);
            // The message is re-formatted from TimeToNextState so the displayed time keeps
            // counting down.
            dialog.InitDynamicMessage(dialogTitle, dialogMessage,
                () => Locale.Instance.GetString("speed_up_summon",
                    ToolHelper.StringifyTime(model.TimeToNextState.TotalMilliseconds, ToolHelper.DIALOG_TIME_SCHEMA, 2)));

            dialog.UpdateComplexLabel();
            dialog.Update();

            SpeedUpWatcher.Create(timeLeft, dialog);
        }
        else
        {   // free landing
            ISharedController controller = Use<ISharedController>();
            var args = new Dictionary<string, object>
                           {
                               { "type_id", model.TypeId },
                               { "item_id", model.ItemId }
                           };

            controller.OnAction("summon_island", args);
            Close();
        }
    }

    /// <summary>
    /// Checks real balance at confirm time. If it is enough, this closes all dialogs, buys the next
    /// state, summons the island and logs the spend.
    /// </summary>
    private void TrySpeedUpIsland(string typeId, int itemId, int speedUpCost)
    {
        ISharedController controller = Use<ISharedController>();
        IDataCenter dataCenter = Use<IDataCenter>();

        if (dataCenter.PlayerModel.RealBalance < speedUpCost)
        {
            ShowNotEnoughResources("real_balance");
        }
        else
        {
            Close(true);
            controller.OnAction("buy_next_state", new Dictionary<string, object>
                                        {
                                            {"item_id", itemId}
                                        });
            controller.OnAction("summon_island", new Dictionary<string, object>
                                        {
                                            {"type_id", typeId},
                                            {"item_id", itemId}
                                        });
            UserEventLog.LogEvent(UserEventType.speed_up, speedUpCost, "speed_up_island");
        }
    }

    /// <summary>
    /// Returns true after starting a speed-up or summon when an island of this type already exists;
    /// only the first item of that type is used.
    /// </summary>
    private bool CheckSpeedUpIsland(IslandDefinition def)
    {
        IGameObjectsPool pool = Use<IDataCenter>().ModelsPool;
        string typeId = def.TypeId;

        if (pool.HasItemOfType(typeId))
        {
            int id = pool.GetItemsIdByType(typeId)[0];
            var model = pool.GetObjectModel(id) as IslandObjectModel;

            TrySpeedUpIsland(model);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Confirming runs onSwitch and then opens the Treasures tab for the given currency type;
    /// cancelling runs onCancel.
    /// </summary>
    private void ShowNotEnoughResources(string type, Action onSwitch = null,
        bool backButtonToStage0 = true, bool controlCamera = true, Action onCancel = null)
    {
        string dialogTitle = Locale.Instance.GetString("not_enough_resources_title");
        string dialogMessage = Locale.Instance.GetString("not_enough_resources");

        DialogYesNoMediator dialog = CreateYesNoDialog(() =>
        {
            if (onSwitch != null)
            {
                onSwitch();
            }
            ChangeTab(MarketCategories.Treasures, type, null, backButtonToStage0, controlCamera);
        }, () =>
        {
            if (onCancel != null)
            {
                onCancel();
            }
        });

        dialog.InitYesNo(dialogTitle, dialogMessage, "yes", "no");
    }

    /// <summary>
    /// There are three outcomes. An unaffordable cost shows the shortage dialog with close as its
    /// switch action. An affordable cost calls confirm when BuyConfirmation is set or controlCamera
    /// is false, and calls success otherwise.
    /// </summary>
    public void CheckPrice(GameCurrency cost, Action success, Action confirm, Action close,
        bool backButtonToStage0 = true, bool controlCamera = true, Action onCancel = null)
    {
        IPlayerModel playerModel = Use<IDataCenter>().PlayerModel;
        if (!playerModel.CanBuy(cost))
        {
            ShowNotEnoughResources(CostToType(cost), close, backButtonToStage0, controlCamera);
            return;
        }

        if (PlayerPreferences.BuyConfirmation || !controlCamera)
        {
            confirm();
        }
        else
        {
            success();
        }
    }

    /// <summary>
    /// Picks the first currency present, in the order real_balance, game_balance, food; a cost with
    /// none of these yields an empty string.
    /// </summary>
    private string CostToType(GameCurrency cost)
    {
        string type = string.Empty;
        if (cost.Get("real_balance") > 0)
        {
            type = "real_balance";
        }
        else if (cost.Get("game_balance") > 0)
        {
            type =  "game_balance";
        }
        else if(cost.Get("food") > 0)
        {
            type = "food";
        }
        return type;
    }

    /// <summary>
    /// Raises MarketOpened first, then either shows a new market dialog with these arguments or
    /// asks the open one to switch through ChangeShopTab. backButtonToStage0 and controlCamera
    /// apply only to a newly shown dialog.
    /// </summary>
    private void ChangeTab(string tab, string type, string selectItemId = null,
        bool backButtonToStage0 = true, bool controlCamera = true)
    {
        if (MarketOpened != null)
        {
            MarketOpened();
        }

        bool isMarketOpened = GuiManager.I.Dialog.Find<DialogMarketMediatorBase>() != null;
        if (!isMarketOpened)
        {
            GuiManager.I.ShowDialog<DialogMarketMediatorBase>()
                .Init(tab, type, selectItemId, backButtonToStage0, controlCamera);
        }
        else if (ChangeShopTab != null)
        {
            ChangeShopTab(tab, type, selectItemId);
        }
    }

    /// <summary>
    /// A definition whose BuyCost has resources passes here, because CheckEssences shows a dialog
    /// for it later. Any other definition needs enough player values for its map-item cost, or the
    /// not-enough dialog is shown.
    /// </summary>
    private bool CheckCost(ObjectDefinition def)
    {
        if (!def.BuyCost.Resources.IsEmpty)
        {
            return true;
        }

        if (!IsEnoughResToBuyDef(def))
        {
            ShowNotEnoughCurrencyDialog(Use<IDataCenter>().Definitions.GetMapItemBuyCost(def.TypeId).CostValue.Cost);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Relies on GameCurrency's less-than operator between the player's values and the cost.
    /// </summary>
    private bool IsEnoughResToBuyMapItem(EventDefinition.BuyCostValue cost)
    {
        if (Use<IDataCenter>().PlayerModel.PlayerValues < cost.CostValue.Cost)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A failed count restriction shows an OK dialog with an empty title.
    /// </summary>
    private bool CheckMaxCount(ObjectDefinition definition)
    {
        if (!Use<IMarketHelper>().CheckForCountRestrictions(definition))
        {
            GuiManager.I.ShowDialog<DialogYesNoMediator>()
                .InitOK(string.Empty, Locale.Instance.GetString("max_map_item_type_count_reached"), "close", false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Market items, and object definitions without buy resources, continue at once with false.
    /// Anything else shows the essences dialog, which passes its result to onSuccess when the buy
    /// succeeds.
    /// </summary>
    public static void CheckEssences(BaseDefinition def, Action<bool> onSuccess)
    {
        var marketDef = def as MarketItemDefinition;

        if (marketDef != null)
        {
            onSuccess(false);
            return;
        }

        var objDef = def as ObjectDefinition;
        if (objDef != null && objDef.BuyCost.Resources.IsEmpty)
        {
            onSuccess(false);
            return;
        }

        DialogBuyForEssencesMediator essencesDlg = GuiManager.I.ShowDialog<DialogBuyForEssencesMediator>();
        essencesDlg.Init(objDef, BuyDialogType.UNDEFINED);
        essencesDlg.OnBuySuccess += onSuccess;
    }

    /// <summary>
    /// Market items pass straight through. With needConfirmGameBalance set and enough game balance,
    /// a game-balance confirmation is shown; otherwise an object with a real-balance price asks
    /// only while BuyConfirmation is on. Every other case calls onSuccess directly.
    /// </summary>
    public static void CheckUserConfirmRealPrice(IDataCenter dataCenter, BaseDefinition def, 
        bool needConfirmGameBalance, Action onSuccess)
    {
        var marketDef = def as MarketItemDefinition;

        if (marketDef != null)
        {
            onSuccess();
            return;
        }

        var cost = dataCenter.Definitions.GetMapItemBuyCost(def.TypeId);
        var objDef = def as ObjectDefinition;
        if (Locator.Player.GameBalance >= cost.CostValue.GameBalance && needConfirmGameBalance)
        {
            // updateBuyConfirmation is true here, so confirming stores the dialog's result in
            // PlayerPreferences.BuyConfirmation.
            DialogYesNoMediator dlgGames = CreateYesNoDialog(onSuccess, null, true);
            dlgGames.InitYesNo(Locale.Instance.GetString("buy_button"),
                string.Format(Locale.Instance.GetString("buy_confirmation"), objDef.Name),
                string.Format(Locale.Instance.GetString("buy_for_text")),
                cost.CostValue.GameBalance, DialogYesNoMediator.CostType.GameBalance,
                Locale.Instance.GetString("confirmation_ask_description"), false, 
                "yes", "no", true);
            return;
        }

        if (objDef != null && PlayerPreferences.BuyConfirmation && cost.CostValue.RealBalance > 0)
        {
            DialogYesNoMediator dlg = CreateYesNoDialog(onSuccess, null, true);
            dlg.InitYesNo(Locale.Instance.GetString("buy_button"),
                string.Format(Locale.Instance.GetString("buy_confirmation"), objDef.Name),
                string.Format(Locale.Instance.GetString("buy_for_text")),
                cost.CostValue.RealBalance, DialogYesNoMediator.CostType.RealBalance,
                Locale.Instance.GetString("confirmation_ask_description"), true, 
                "yes", "no", true);
        }
        else
        {
            onSuccess();
        }
    }

    /// <summary>
    /// Shows a yes/no dialog and subscribes one-shot handlers: whichever of confirm or cancel fires
    /// first unsubscribes both, so neither callback runs twice. With updateBuyConfirmation set, the
    /// bool reported on confirm is saved as the BuyConfirmation preference after successCallBack
    /// runs.
    /// </summary>
    public static DialogYesNoMediator CreateYesNoDialog(Action successCallBack, Action cancelCallback = null, bool updateBuyConfirmation = false)
    {
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();

        // Declared before assignment so each lambda can refer to both handlers when removing them.
        Action<bool> onSuccess = null;
        Action onCancel = null;

        onSuccess = (res) =>
        {
            dialog.OnConfirm -= onSuccess;
            dialog.OnCancel -= onCancel;

            successCallBack();

            if (updateBuyConfirmation)
            {
                PlayerPreferences.BuyConfirmation = res;
            }
        };

        onCancel = () =>
        {
            dialog.OnConfirm -= onSuccess;
            dialog.OnCancel -= onCancel;

            if (cancelCallback != null)
            {
                cancelCallback();
            }
        };

        dialog.OnConfirm += onSuccess;
        dialog.OnCancel += onCancel;

        return dialog;
    }
}
