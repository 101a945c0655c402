/*
 * Dialog that lists what an action costs in essences and game balance, compares each amount with
 * the player's holdings, and offers either the normal action button or a button that covers the
 * shortfall with real balance. Init fills it from a definition, picking the clean, craft or buy
 * cost by dialog type; InitForCustomPrice fills it from a caller-supplied dictionary of currency
 * bundles. Both set mPrice and mPlayerNeedRealBalance, which later drive the real-balance purchase
 * flow, InvokeAction and the Currency property. Confirming calls OnBuySuccess with whether real
 * balance was needed, then closes. LogFunnelEvent receives analytics event names from the click
 * handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Garsatia.Gui;
using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.All, typeof(DialogBuyForEssencesMediator), "DialogBuyForEssences")]
public class DialogBuyForEssencesMediator : ViewBase
{
    /// <summary>
    /// Locale keys for the subtitle; the clean one is used only for the CLEAN dialog type.
    /// </summary>
    private const string SUBTITLE_CLEAN_COST = "clean_cost";
    private const string SUBTITLE_BUY_COST = "buy_cost";

    private const string HELPER_BUY_FOR_ESSENCE_DESCRIPTION = "helper_buy_for_essence_description";
    private const string HELPER_BUY_FOR_ESSENCE_HEADER = "essences_title";

    [SerializeField]
    private UILabel Title;

    [SerializeField]
    private UILabel SubTitle;

    [SerializeField]
    private UILabel BuildButtonLabel;

    [SerializeField]
    private IconLabelWidget BuyForRealLabel;

    [SerializeField]
    private UIButton BuyForRealButton;

    [SerializeField]
    private UIButton BuildButton;

    [SerializeField]
    private UIButton CloseButton;

    [SerializeField]
    private CostWidget MoneyCost;

    [SerializeField]
    private EssenceCostListWidget Essences;

    [SerializeField]
    private UIButton mInfoButton;

    /// <summary>
    /// Used both as currency names inside a GameCurrency and, for GAME_BALANCE, as the key of the
    /// money bundle in the custom-price dictionary.
    /// </summary>
    private const string GAME_BALANCE = "game_balance";
    private const string REAL_BALANCE = "real_balance";

    /// <summary>
    /// OnBuySuccess receives mPlayerNeedRealBalance; LogFunnelEvent receives event names such as
    /// "buy_skill_close".
    /// </summary>
    public Action<bool> OnBuySuccess;
    public Action<string> LogFunnelEvent;

    private ObjectDefinition mDefinition;

    override public ViewType ViewType
    {
        get
        {
            return ViewType.Dialog;
        }
    }

    /// <summary>
    /// Passed to every MarketController call; only InitForCustomPrice changes them from their
    /// defaults.
    /// </summary>
    private bool mControlCameraInMarket = true;
    private bool mBackButtonToStage0 = true;

    /// <summary>
    /// True when any cost exceeds the player's holdings; it chooses which submit button is shown
    /// and whether InvokeAction logs a real-balance purchase.
    /// </summary>
    bool mPlayerNeedRealBalance;

    /// <summary>
    /// Holds either the full action cost or a bundle holding only the REAL_BALANCE shortfall price;
    /// see CalculatePrice.
    /// </summary>
    GameCurrency mPrice;

    CostDefinition mActionCost;

    /// <summary>
    /// Set by InitForCustomPrice, where mDefinition is never assigned, so InvokeAction skips the
    /// purchase log that reads it.
    /// </summary>
    bool mCustomPrice;

    bool mForbidSwitchingToMagicLab;

    public override void OnCreate()
    {
        Events.Map(CloseButton.onClick, CloseClickHandler);
        Events.Map(BuyForRealButton.onClick, BuyForRealClickHandler);
        Events.Map(BuildButton.onClick, InvokeAction);
        Events.Map(mInfoButton.onClick, OnInfoButtonClick);
        Essences.onEssenceClick += EssenceClickHandler;
    }

    #region Dispose
    /// <summary>
    /// Called when [dispose].
    /// </summary>
    protected override void OnDispose()
    {
        OnBuySuccess = null;
        LogFunnelEvent = null;

        // Disposes the essence list before the base class is disposed.
        Essences.Dispose();
        base.OnDispose();
    }
    #endregion

    public GameCurrency Currency
    {
        get
        {
            return this.mPrice;
        }
    }

    /// <summary>
    /// The definition is fetched again from DataCenter by TypeId, from the armor or amulet tables
    /// or the general one according to the dialog type. UNDEFINED is resolved from the definition's
    /// runtime type.
    /// </summary>
    public void Init(BaseDefinition def, BuyDialogType _dialogType = BuyDialogType.UNDEFINED)
    {
        string typeId = def.TypeId;

        if (_dialogType == BuyDialogType.UNDEFINED)
        {
            _dialogType = GetBuyDialogTypeForDefinition(def);
        }

        if (_dialogType == BuyDialogType.ARMOR)
        {
            mDefinition = DataCenter.Definitions.Armors.GetArmor(typeId);
        }
        else if (_dialogType == BuyDialogType.AMULET)
        {
            mDefinition = DataCenter.Definitions.Amulets.GetAmulet(typeId);
        }
        else
        {
            mDefinition = DataCenter.Definitions.GetDefinition<ObjectDefinition>(typeId);
        }

        if (_dialogType == BuyDialogType.CLEAN)
        {
            // The as cast gives null when the fetched definition is not of the expected type, and
            // reading the cost then throws.
            mActionCost = (mDefinition as ObstacleDefinition).CleanCost;
        }
        else if (_dialogType == BuyDialogType.ARMOR)
        {
            mActionCost = (mDefinition as ArmorDefinition).CraftCost;
        }
        else if (_dialogType == BuyDialogType.AMULET)
        {
            mActionCost = (mDefinition as AmuletDefinition).CraftCost;
        }
        else
        {
            mActionCost = mDefinition.BuyCost;
        }

        Title.text = mDefinition.Name;
        GameCurrency resources = mActionCost.Resources;

        List<EssenceCostListWidget.EssenceCostVO> essenceCosts = new List<EssenceCostListWidget.EssenceCostVO>();

        foreach (string key in resources.Names)
        {

            EssenceCostListWidget.EssenceCostVO essence = GetEssence(key, resources);

            essenceCosts.Add(essence);
        }

        // Sorts ascending by Weight, so lighter essences come first; List.Sort is unstable, so
        // equal weights may swap.
        essenceCosts.Sort((EssenceCostListWidget.EssenceCostVO cost1, EssenceCostListWidget.EssenceCostVO cost2) =>
        {
            return cost1.Weight.CompareTo(cost2.Weight);
        });

        Essences.SetData(essenceCosts, true);

        // With no essences, the money sprite's top and bottom anchor offsets are negated and
        // swapped: for example, bottom -40 and top 10 become bottom -10 and top 40.
        if (essenceCosts.Count == 0)
        {
            UISprite bg = MoneyCost.GetComponent<UISprite>();

            int temp = -bg.bottomAnchor.absolute;
            bg.bottomAnchor.absolute = -bg.topAnchor.absolute;
            bg.topAnchor.absolute = temp;
            bg.UpdateAnchors();
        }

        // Only this entry sets AtlasIcon; EssenceClickHandler relies on that to tell the money
        // entry from essence entries.
        EssenceCostListWidget.EssenceCostVO essenceCost = new EssenceCostListWidget.EssenceCostVO();
        essenceCost.AtlasIcon = CostWidget.GAME_BALANCE_ICON;
        essenceCost.Availabele = DataCenter.PlayerModel.GameBalance;
        essenceCost.Require = mActionCost.GameBalance;
        MoneyCost.Data = essenceCost;
        MoneyCost.SetCost(mActionCost.GameBalance, DataCenter.PlayerModel.GameBalance >= mActionCost.GameBalance);
        // Runs after SetCost so the icon button is disabled when the player already has enough
        // game balance.
        MoneyCost.SetAtlasIcon(CostWidget.GAME_BALANCE_ICON);
        // Casts the widget's Data back to the cost entry built above and handles it like an
        // essence click.
        MoneyCost.onResourceClick += (object _essence) =>
        {
            EssenceClickHandler((EssenceCostListWidget.EssenceCostVO)_essence);
        };

        string subtitleStringKey = _dialogType == BuyDialogType.CLEAN ? SUBTITLE_CLEAN_COST : SUBTITLE_BUY_COST;

        SubTitle.text = Locale.Instance.GetString(subtitleStringKey);

        string submitButtonKey;

        if (_dialogType == BuyDialogType.CLEAN)
        {
            submitButtonKey = "clean_now";

        }
        else if (_dialogType == BuyDialogType.ARMOR)
        {
            submitButtonKey = "armor_craft_process__commence_button";
        }
        else if (_dialogType == BuyDialogType.AMULET)
        {
            submitButtonKey = "armor_craft_process__commence_button";
        }
        else if (_dialogType == BuyDialogType.DRAGON)
        {
            submitButtonKey = "get_button";
        }
        else if (_dialogType == BuyDialogType.ISLAND)
        {
            submitButtonKey = "summon";
        }
        else if (_dialogType == BuyDialogType.SIMPLE)
        {
            submitButtonKey = "get_now";
        }
        else
        {
            // Reachable only with an explicitly passed type outside these cases, because
            // GetBuyDialogTypeForDefinition never returns UNDEFINED.
            throw new Exception("Unknown buy for essences dialog type " + _dialogType);
        }

        BuildButtonLabel.text = Locale.Instance.GetString(submitButtonKey);

        // Fills mPrice and the flag that the label and button visibility below depend on.
        mPlayerNeedRealBalance = CalculatePrice(out mPrice);

        // When no shortfall exists, mPrice is the action's own cost, so this shows that cost's
        // real-balance part.
        string realBalanceValue = ToolHelper.StringifyValue(mPrice.Get(REAL_BALANCE), null);
        string buyForRealButtonLabelKey = _dialogType == BuyDialogType.CLEAN ? "clean_for_real_balance" : "get_for_real_balance";
        BuyForRealLabel.Text = string.Format(Locale.Instance.GetString(buyForRealButtonLabelKey, realBalanceValue));

        // Exactly one of the two submit buttons is active.
        NGUITools.SetActive(BuildButton.gameObject, !mPlayerNeedRealBalance);
        NGUITools.SetActive(BuyForRealButton.gameObject, mPlayerNeedRealBalance);

    }

    private void OnInfoButtonClick()
    {
        this.CheckAndLogFunnelEvent("buy_skill_info");
        GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this, null, ShowMethod.AddFront, null).Init(HELPER_BUY_FOR_ESSENCE_DESCRIPTION, HELPER_BUY_FOR_ESSENCE_HEADER);
    }

    public static BuyDialogType GetBuyDialogTypeForDefinition(BaseDefinition def)
    {
        // Checks run in this order and the first matching type wins; anything unmatched is SIMPLE.
        if (def is IslandDefinition)
        {
            return BuyDialogType.ISLAND;
        }
        else if (def is DragonDefinition)
        {
            return BuyDialogType.DRAGON;
        }
        else if (def is AmuletDefinition)
        {
            return BuyDialogType.AMULET;
        }
        else if (def is ArmorDefinition)
        {
            return BuyDialogType.ARMOR;
        }
        else if (def is ObstacleDefinition)
        {
            return BuyDialogType.CLEAN;
        }
        else
        {
            return BuyDialogType.SIMPLE;
        }


    }

    /// <summary>
    /// Each dictionary value is a currency bundle. The bundle under GAME_BALANCE supplies only the
    /// money cost; every other bundle lists essences. An essence named in two bundles appears twice
    /// in the list.
    /// </summary>
    public void InitForCustomPrice(Dictionary<string, GameCurrency> _currentCurrencies, string _name, bool _backButtonToStage0, bool _controlCameraInMarket)
    {
        Title.text = _name;

        mControlCameraInMarket = _controlCameraInMarket;
        mBackButtonToStage0 = _backButtonToStage0;

        mForbidSwitchingToMagicLab = true;

        mForbidSwitchingToMagicLab = mForbidSwitchingToMagicLab && mForbidSwitchingToMagicLab;

        mCustomPrice = true;
        List<EssenceCostListWidget.EssenceCostVO> essenceCosts = new List<EssenceCostListWidget.EssenceCostVO>();

        List<GameCurrency> currencis = new List<GameCurrency>();

        foreach (string currencisListKey in _currentCurrencies.Keys)
        {
            if (currencisListKey != GAME_BALANCE)
            {
                foreach (string key in _currentCurrencies[currencisListKey].Names)
                {

                    EssenceCostListWidget.EssenceCostVO essence = GetEssence(key, _currentCurrencies[currencisListKey]);

                    essenceCosts.Add(essence);
                    currencis.Add(_currentCurrencies[currencisListKey]);
                }
            }
        }

        if (essenceCosts.Count == 0)
        {
            UISprite bg = MoneyCost.GetComponent<UISprite>();

            int temp = -bg.bottomAnchor.absolute;
            bg.bottomAnchor.absolute = -bg.topAnchor.absolute;
            bg.topAnchor.absolute = temp;
            bg.UpdateAnchors();
        }

        Essences.SetData(essenceCosts, true);

        // A missing money bundle means a money cost of zero.
        long gameBalanceRequire = _currentCurrencies.ContainsKey(GAME_BALANCE) ? _currentCurrencies[GAME_BALANCE].Get(GAME_BALANCE) : 0L;
        GameCurrency gameBalanceCost = new GameCurrency();
        gameBalanceCost.Set(GAME_BALANCE, gameBalanceRequire - DataCenter.PlayerModel.GameBalance);

        // Unlike Init, this sets neither MoneyCost.Data nor an atlas icon.
        MoneyCost.SetCost(gameBalanceRequire, DataCenter.PlayerModel.GameBalance >= gameBalanceRequire);

        string subtitleStringKey = SUBTITLE_BUY_COST;

        SubTitle.text = Locale.Instance.GetString(subtitleStringKey);

        string submitButtonKey = "dlf_training_center_start_training";

        BuildButtonLabel.text = Locale.Instance.GetString(submitButtonKey);

        // Uses the same dictionary as the list, so the list and the price agree.
        mPlayerNeedRealBalance = CalculateCustomPrice(out mPrice, _currentCurrencies);

        string realBalanceValue = ToolHelper.StringifyValue(mPrice.Get(REAL_BALANCE), null);
        string buyForRealButtonLabelKey = "get_for_real_balance";
        BuyForRealLabel.Text = string.Format(Locale.Instance.GetString(buyForRealButtonLabelKey, realBalanceValue));

        NGUITools.SetActive(BuildButton.gameObject, !mPlayerNeedRealBalance);
        NGUITools.SetActive(BuyForRealButton.gameObject, mPlayerNeedRealBalance);
    }

    void CloseClickHandler()
    {
        this.CheckAndLogFunnelEvent("buy_skill_close");
        this.Close();
    }

    EssenceCostListWidget.EssenceCostVO GetEssence(string _essenceId, GameCurrency _essenceCost)
    {
        // Required amount comes from the given bundle, available amount from the player's
        // resources; AtlasIcon is left unset.
        ResourceDefinition res = DataCenter.Definitions.Resources[_essenceId];
        long require = _essenceCost.Get(_essenceId);
        long availabele = DataCenter.PlayerModel.Resources.Get(_essenceId);
        EssenceCostListWidget.EssenceCostVO essence = new EssenceCostListWidget.EssenceCostVO
        {
            Icon = res.IconId,
            Require = require,
            Availabele = availabele,
            EssenceId = _essenceId,
            EssenceName = res.Name,
            Weight = res.Weight
        };

        return essence;
    }

    /// <summary>
    /// Every essence shortfall is converted at its RealBalanceCost; for example, requiring 10 with
    /// 4 held at cost 3 adds 6 * 3 = 18. A game-balance shortfall is converted through
    /// ExchangeRateTable at the player's level and added. On any shortfall, the price holds only
    /// this REAL_BALANCE total; otherwise it is the action's full cost.
    /// </summary>
    bool CalculatePrice(out GameCurrency _price)
    {
        _price = new GameCurrency();

        IPlayerModel playerModel = DataCenter.PlayerModel;

        int realBalancePrice = 0;

        GameCurrency actionCostResources = mActionCost.Resources;

        foreach (string key in actionCostResources.Names)
        {
            ResourceDefinition res = DataCenter.Definitions.Resources[key];
            long available = playerModel.Resources[key];
            long require = actionCostResources.Get(key);

            if (require > available)
            {
                realBalancePrice += ((int)(require - available)) * res.RealBalanceCost;
            }
        }

        bool switchToRealCurrency = mActionCost.RealBalance > playerModel.RealBalance ||
                                    mActionCost.GameBalance > playerModel.GameBalance ||
                                    realBalancePrice > 0;

        if (switchToRealCurrency)
        {
            if (mActionCost.GameBalance > playerModel.GameBalance)
            {
                long excessGameBalance = mActionCost.GameBalance - playerModel.GameBalance;
                realBalancePrice += DataCenter.Definitions.ExchangeRateTable.GetRealBalanceExchangeResult(excessGameBalance, playerModel.Level);
            }

            // If only real balance is short, the total stays zero and the price remains empty.
            if (realBalancePrice > 0)
            {
                _price[REAL_BALANCE] = realBalancePrice;
            }

        }
        else
        {
            _price = mActionCost.Cost;
        }

        return switchToRealCurrency;
    }

    /// <summary>
    /// Same rules as CalculatePrice. Essence shortfalls come from every bundle except GAME_BALANCE,
    /// and the real and game balance requirements come from the GAME_BALANCE bundle.
    /// </summary>
    bool CalculateCustomPrice(out GameCurrency _price, Dictionary<string, GameCurrency> _currenciesDictionary)
    {
        _price = new GameCurrency();

        GameCurrency gameCurrency = _currenciesDictionary.ContainsKey(GAME_BALANCE) ? _currenciesDictionary[GAME_BALANCE] : new GameCurrency();

        IPlayerModel playerModel = DataCenter.PlayerModel;

        int realBalancePrice = 0;

        foreach (string currencyListKey in _currenciesDictionary.Keys)
        {
            if (currencyListKey != GAME_BALANCE)
            {
                foreach (string key in _currenciesDictionary[currencyListKey].Names)
                {
                    ResourceDefinition res = DataCenter.Definitions.Resources[key];
                    long available = playerModel.Resources[key];
                    long require = _currenciesDictionary[currencyListKey].Get(key);

                    if (require > available)
                    {
                        realBalancePrice += ((int)(require - available)) * res.RealBalanceCost;
                    }
                }
            }
        }

        bool switchToRealCurrency = gameCurrency.Get(REAL_BALANCE) > playerModel.RealBalance ||
                                    gameCurrency.Get(GAME_BALANCE) > playerModel.GameBalance ||
                                    realBalancePrice > 0;

        if (switchToRealCurrency)
        {
            if (gameCurrency.Get(GAME_BALANCE) > playerModel.GameBalance)
            {
                long excessGameBalance = gameCurrency.Get(GAME_BALANCE) - playerModel.GameBalance;
                realBalancePrice += DataCenter.Definitions.ExchangeRateTable.GetRealBalanceExchangeResult(excessGameBalance, playerModel.Level);
            }

            if (realBalancePrice > 0)
            {
                _price[REAL_BALANCE] = realBalancePrice;
            }

        }
        else
        {
            // With no shortfall, the price is the money bundle alone; essence amounts are not part
            // of it.
            _price = gameCurrency;
        }

        return switchToRealCurrency;
    }

    void BuyForRealClickHandler()
    {
        this.CheckAndLogFunnelEvent("buy_skill_buy_for_crystals");

        // With confirmation on, the price check gets a delegate that opens a dialog for the
        // REAL_BALANCE amount, whose yes path runs SpendCrystalsForTrainingConfirmation, plus shop
        // yes and no handlers. Without it, InvokeAction fills both callback positions and Close
        // takes the shop position.
        if (PlayerPreferences.BuyConfirmation)
        {
            MarketController.I.CheckPrice(mPrice, InvokeAction, delegate
            {
                this.Use<IResourceGUIHelper>().ShowConfirmEssenceDialog(mPrice[REAL_BALANCE], SpendCrystalsForTrainingConfirmation, true, delegate
                {
                    this.CheckAndLogFunnelEvent("buy_skill_confirm_no");
                });
            }, GoToShopConfirmation, mBackButtonToStage0, mControlCameraInMarket, GoToShopCancellation);
        }
        else
        {
            MarketController.I.CheckPrice(mPrice, InvokeAction, InvokeAction, Close, mBackButtonToStage0, mControlCameraInMarket, null);
        }
    }

    void SpendCrystalsForTrainingConfirmation()
    {
        this.CheckAndLogFunnelEvent("buy_skill_confirm_yes");
        InvokeAction();
    }

    void GoToShopCancellation()
    {
        this.CheckAndLogFunnelEvent("buy_skill_to_shop_no");
    }

    void GoToShopConfirmation()
    {
        this.CheckAndLogFunnelEvent("buy_skill_to_shop_yes");
        UserEventLog.LogEvent(UserEventType.Funnel, 1f, new FunnelEventType(FunnelObject.Shop, "open_shop", null));
        this.Close();
    }

    private void CheckAndLogFunnelEvent(string _eventName)
    {
        // Event logging is optional; nothing happens without a subscriber.
        if (LogFunnelEvent != null)
        {
            LogFunnelEvent(_eventName);
        }
    }

    void EssenceClickHandler(EssenceCostListWidget.EssenceCostVO _essence)
    {
        this.CheckAndLogFunnelEvent("buy_skill_essence");
        // The money entry opens the not-enough-currency dialog with the game-balance shortfall;
        // essence entries open the info view for their id.
        if (_essence.AtlasIcon != null)
        {
            MarketController.I.ShowNotEnoughCurrencyDialog(GameBalanceCost, Close, mBackButtonToStage0, mControlCameraInMarket);
        }
        else
        {
            this.Use<IResourceGUIHelper>().ShowResourceInfo(_essence.EssenceId);
        }
    }

    /// <summary>
    /// Shortfall of game balance for the definition's action cost; it can be zero or negative, for
    /// example a cost of 500 with 800 held gives -300.
    /// </summary>
    GameCurrency GameBalanceCost
    {
        get
        {
            GameCurrency gameBalanceCost = new GameCurrency();
            gameBalanceCost.Set(GAME_BALANCE, mActionCost.GameBalance - DataCenter.PlayerModel.GameBalance);
            return gameBalanceCost;
        }
    }

    void InvokeAction()
    {
        // The callback runs before logging and Close, so it still sees the dialog open.
        if (OnBuySuccess != null)
        {
            OnBuySuccess(mPlayerNeedRealBalance);
        }

        if (mPlayerNeedRealBalance)
        {
            if (!mCustomPrice)
            {
                UserEventLog.LogEvent(UserEventType.buy_with_essencess, mPrice[REAL_BALANCE], mDefinition.TypeId);
            }
        }

        Close();
    }
}
