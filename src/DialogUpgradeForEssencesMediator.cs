/*
 * Shows the cost of upgrading a map object: a list of upgrade bonuses, a cost list with one
 * balance entry followed by essence entries, and one of two buttons. One of the Init overloads
 * must run after OnCreate: it stores the buy and sell definitions and, through InitCosts, builds
 * the cost entries and computes mPrice. CalculatePrice decides whether the player must pay real
 * currency, and that choice shows either the regular upgrade button or the buy-for-real button.
 * Both paths end in InvokeAction, which passes mPrice to onBuySuccess and closes the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Garsatia;
using Garsatia.Gui;
using Garsatia.Core.Config;

/// <summary>
/// Mediator for Upgrade Dialog view
/// <see cref="UpgradeWidget"/>
/// <see cref="EssenceCostListWidget"/>
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(DialogUpgradeForEssencesMediator), "DialogUpgradeForEssences")]
public class DialogUpgradeForEssencesMediator : ViewBase
{
    //Buy For Real currency widget label component ref
    [SerializeField]
    IconLabelWidget BuyForRealLabel;
    //Buy For Real currency button ref
    [SerializeField]
    UIButton BuyForRealButton;
    //Regular upgrade CTA
    [SerializeField]
    UIButton UpgradeButton;
    //Dialog close button ref
    [SerializeField]
    UIButton CloseButton;
    //cost list component ref
    [SerializeField]
    EssenceCostListWidget  Resources;
    //Upgrades bonus description list component ref
    [SerializeField]
    UpgradeList Upgrades;

    private CostDefinition mBuyDefinition;
    private CostDefinition mSellDefinition;

    private bool mPlayerNeedRealBalance;
    private GameCurrency mPrice;

    /// <summary>
    /// The default empty delegate lets InvokeAction call it even when no caller has subscribed.
    /// </summary>
    public Action<GameCurrency> onBuySuccess = delegate(GameCurrency price) { };

    public override ViewType ViewType
    {
        get { return ViewType.Dialog; }
    }

    /// <summary>
    /// Init view mediator
    /// </summary>
    public override void OnCreate()
    {
        Events.Map(CloseButton.onClick, Close);
        Events.Map(BuyForRealButton.onClick, BuyForRealClickHandler);
        Events.Map(UpgradeButton.onClick, InvokeAction);

        Resources.onEssenceClick += EssenceClickHandler;
    }

    /// <summary>
    /// Dispose logic
    /// </summary>
    protected override void OnDispose()
    {
        // Releases the subscribers and the cost list's resources before the base dispose.
        onBuySuccess = null;
        Resources.Dispose();
        base.OnDispose();
    }
    /// <summary>
    /// Init dialog
    /// </summary>
    /// <param name="_typeId">map object type id</param>
    public void Init(string _typeId)
    {
        // The upgrade bonuses and the buy cost come from the object's upgrade type, and the
        // object's own SellCost is used as the sell side.
        MapObjectDefinition mapObjDef = DataCenter.Definitions.GetDefinition<MapObjectDefinition>(_typeId);

        Upgrades.SetData(mapObjDef.UpgradeTypeDef.UpgradeBonusDescriptions);
        InitCosts(mapObjDef.UpgradeTypeDef.BuyCost, mapObjDef.SellCost);
    }

    public void Init(CostDefinition buyDefinition, CostDefinition sellDefinition, List<string> upgradeBonuses)
    {
        Upgrades.SetData(upgradeBonuses);
        InitCosts(buyDefinition, sellDefinition);
    }

    private void InitCosts(CostDefinition buyDefinition, CostDefinition sellDefinition)
    {
        mBuyDefinition = buyDefinition;
        mSellDefinition = sellDefinition;
        List<EssenceCostListWidget.EssenceCostVO> resourcesCost = new List<EssenceCostListWidget.EssenceCostVO>();
        // The balance entry goes first, then one entry for each essence named in the buy cost's
        // resources.
        EssenceCostListWidget.EssenceCostVO balanceCost = GetBalance();
        resourcesCost.Add(balanceCost);

        GameCurrency essenceCost = mBuyDefinition.Resources;

        foreach(var essenceId in essenceCost.Names)
        {
            EssenceCostListWidget.EssenceCostVO cost = GetEssence(essenceId, essenceCost);
            resourcesCost.Add(cost);
        }
        // Sorts all entries, the balance entry included, by Weight in ascending order before
        // handing them to the widget.
        resourcesCost.Sort(delegate(EssenceCostListWidget.EssenceCostVO cost1, EssenceCostListWidget.EssenceCostVO cost2)
                            {
                                return cost1.Weight.CompareTo(cost2.Weight);
                            });
        Resources.SetData(resourcesCost, true);
        // The returned flag makes the two buttons mutually exclusive: buy-for-real when real
        // currency is needed, the regular upgrade otherwise.
        mPlayerNeedRealBalance = CalculatePrice(out mPrice);
        string price = ToolHelper.StringifyValue(mPrice.Get("real_balance"), null);
        BuyForRealLabel.Text = Locale.Instance.GetString("upgrade_for_essences_button", price);
        NGUITools.SetActive(UpgradeButton.gameObject, !mPlayerNeedRealBalance);
        NGUITools.SetActive(BuyForRealButton.gameObject, mPlayerNeedRealBalance);
    }

    /// <summary>
    /// The net game balance price minus what the player has. For example, buy 500 and sell 200 with
    /// the player holding 100 gives 200.
    /// </summary>
    private GameCurrency GameBalanceCost
    {
        get {
            long price = mBuyDefinition.GameBalance - mSellDefinition.GameBalance;
            GameCurrency cost = new GameCurrency();
            cost.Set("game_balance", price - DataCenter.PlayerModel.GameBalance );
            return cost;
        }
    }
    /// <summary>
    /// Shows the net real balance cost. When that is zero, it shows the game balance cost and the
    /// player's game balance instead. Only this entry sets AtlasIcon, which EssenceClickHandler
    /// relies on.
    /// </summary>
    private EssenceCostListWidget.EssenceCostVO GetBalance()
    {
        GameCurrency cost = mBuyDefinition.Cost - mSellDefinition.Cost;
        long require = cost["real_balance"];
        string icon = "icon_donate_mini";
        long availabele = DataCenter.PlayerModel.RealBalance;
        if(require == 0)
        {
            availabele = DataCenter.PlayerModel.GameBalance;
            require = cost["game_balance"];
            icon = "icon_money_mini";
        }
        return new EssenceCostListWidget.EssenceCostVO{AtlasIcon = icon, Require = require, Availabele = availabele};
    }

    private EssenceCostListWidget.EssenceCostVO GetEssence(string _essenceId, GameCurrency _essenceCost)
    {
        ResourceDefinition essence = DataCenter.Definitions.Resources[_essenceId];
        long require = _essenceCost.Get(_essenceId);
        long availabele = DataCenter.PlayerModel.Resources.Get(_essenceId);
        return new EssenceCostListWidget.EssenceCostVO{Icon = essence.IconId, Require = require, Availabele = availabele, EssenceId = _essenceId, EssenceName = essence.Name, Weight = essence.Weight};
    }

    /// <summary>
    /// Example: an essence needs 5 while the player owns 3, at RealBalanceCost 10, so realBalance
    /// is 20. With a net real price of 20 the method returns true, and price gets real_balance 40,
    /// plus the exchange-table value of any game balance shortfall at the player's level. When no
    /// trigger fires, price is the plain net cost and the method returns false.
    /// </summary>
    private bool CalculatePrice(out GameCurrency price)
    {
        long realBalance = 0;
        price = new GameCurrency();
        IPlayerModel playerModel = DataCenter.PlayerModel;

        GameCurrency currentEssenceCost = mBuyDefinition.Resources;

        //Calculate how much real balance player need to have to buy needed essences in case if he has not enouth some type of them
        foreach(string name in currentEssenceCost.Names)
        {
            ResourceDefinition resourceDef = DataCenter.Definitions.Resources[name];
            long ownedAmount = playerModel.Resources[name];
            long requireAmount = currentEssenceCost.Get(name);
            if(requireAmount > ownedAmount)
            {
                long lackingResourcesCount = requireAmount - ownedAmount;
                realBalance += lackingResourcesCount * resourceDef.RealBalanceCost;
            }
        }

        //Calculate how need to have by previous results and buy prices
        long playerNeedRealBalance = mBuyDefinition.RealBalance - mSellDefinition.RealBalance;
        long playerNeedGameBalance = mBuyDefinition.GameBalance - mSellDefinition.GameBalance;
        // Any one of these is enough: the player has too little real balance, too little game
        // balance, or lacks some essence.
        bool playerNeedBuyForReal = (playerNeedRealBalance > playerModel.RealBalance)
                                    || (playerNeedGameBalance > playerModel.GameBalance)
                                    || (realBalance > 0);

        //Show real balance cost for buying
        if(playerNeedBuyForReal)
        {
            if(playerNeedGameBalance > playerModel.GameBalance)
            {
                //conver game balanace cost into real cost
                long requiredGameBalance = playerNeedGameBalance - playerModel.GameBalance;
                realBalance += DataCenter.Definitions.ExchangeRateTable.GetRealBalanceExchangeResult(requiredGameBalance, playerModel.Level);
            }
            if(playerNeedRealBalance > 0)
            {
                // The whole net real price is added here, not just the part the player lacks.
                realBalance += playerNeedRealBalance;
            }
            // When the total is zero, price stays an empty GameCurrency.
            if(realBalance > 0)
            {
                price["real_balance"] = realBalance;
            }
            return true;
        }
        else
        {
            price = mBuyDefinition.Cost - mSellDefinition.Cost;
            return false;
        }
    }
    private void BuyForRealClickHandler()
    {
        // Passes mPrice to the market check with InvokeAction, a fallback that opens the essence
        // confirmation for the same real_balance amount, and Close.
        MarketController.I.CheckPrice(mPrice, InvokeAction, delegate
            {
                Use<IResourceGUIHelper>()
                    .ShowConfirmEssenceDialog(mPrice["real_balance"], InvokeAction, true);
            }, Close, true, true);
    }
    private void EssenceClickHandler(EssenceCostListWidget.EssenceCostVO _essence)
    {
        // A non-null AtlasIcon marks the balance entry, which opens the not-enough-currency dialog
        // for the game balance shortfall. Essence entries open their resource info instead.
        if(_essence.AtlasIcon != null)
        {
            MarketController.I.ShowNotEnoughCurrencyDialog(GameBalanceCost, Close, true, true);
        }
        else
        {
            Use<IResourceGUIHelper>().ShowResourceInfo(_essence.EssenceId);
        }
    }
    private void InvokeAction()
    {
        onBuySuccess.Invoke(mPrice);
        Close();
    }
}
