/*
 * Base view for one shop pack card. SetItem wires the buy and info buttons to C# events that the
 * owner subscribes to, and fills name, icon, reward amount, bonus item and backgrounds from
 * definitions. A throbber replaces the price label until the in-app price is known. It also
 * registers for time-ranged event notifications, so that Notify can recompute the reward amount
 * when a claw event starts or ends. ClearListeners runs at the start of SetItem and on dispose, so
 * a reused card drops the previous item's subscribers.
 */
using System;
using UnityEngine;

public abstract class PackMediatorBase : ViewBaseForViewModel<PackMediatorBaseViewModel>, INotifiable
{
    [SerializeField] protected UILabel mProductName;
    [SerializeField] protected ComplexLocalizedLabel mProductPrice;
    [SerializeField] protected UILabel mBonusName;
    [SerializeField] protected TextureLoaderMediator mProductIcon;
    [SerializeField] protected UILabel mButtonLabel;
    [SerializeField] protected UIButton mBuyButton;
    [SerializeField] protected UIButton mInfoButton;
    [SerializeField] protected TextureLoaderMediator mBonusIcon;
    [SerializeField] protected UISprite mBackgroundTop;
    [SerializeField] protected ColorableScrollElementMediator mBackgroundBottom;
    [SerializeField] protected UISprite mPresentBoxIcon;
    [SerializeField] protected ThrobberMediator mThrobberLoading;

    protected string _productId;
    protected ObjectDefinition _packItemDef;
    protected string _priceId;
    private string _currency;

    /// <summary>
    /// Index 0 is the normal variant and index 1 the gold one, chosen by SetItem's isGold flag.
    /// </summary>
    private static readonly string[] BACKGROUND_BOTTOM = {"bg_exclusive_offers_beige", "bg_exclusive_offers_gold" };
    private static readonly string[] BACKGROUND_TOP = {"bg_item", "bg_item_gold"};
    private static readonly string[] PRESENT_BOX = { "icon_offers_surprize_green", "icon_offers_surprize_red" };

    /// <summary>
    /// Both events are reset to null by ClearListeners, so subscribers must re-attach after every
    /// SetItem.
    /// </summary>
    public event Action<PackMediatorBase> OnBuyClick;
    public event Action<PackMediatorBase> OnInfoClick;

    public string ProductId { get { return _productId; } }

    protected override void OnDispose()
    {
        base.OnDispose();
        ClearListeners();
    }

    public ObjectDefinition PackItemDef { get { return _packItemDef; } }

    /// <summary>
    /// If the market definition is missing, name, icon, price and reward amount are left unchanged,
    /// but the bonus item and backgrounds are still set.
    /// </summary>
    public virtual void SetItem(string currency, string productId, PackDefinition.PackItem item, bool isGold)
    {
        ClearListeners();

        _productId = productId;
        _currency = currency;
        EventDelegate.Add(mBuyButton.onClick, BuyClick);
        EventDelegate.Add(mInfoButton.onClick, InfoClick);

        MarketItemDefinition definition = DataCenter.Definitions.Market.GetItemDef(productId);
        
        if (definition != null)
        {
            mProductName.text = Locale.Instance.GetString(definition.Name);
            mProductIcon.LoadTexture(definition.IconId, false);
            _priceId = DataCenter.Definitions.ProductsTable[productId];

            mThrobberLoading.gameObject.SetActive(true);
            mButtonLabel.gameObject.SetActive(false);
         
            // If the price has not been loaded yet, FillLabel waits for OnIapInfoLoaded and stays
            // subscribed until ClearListeners.
            if (!InAppPurchase.Instance.HasPrice(_priceId))
            {
                InAppPurchase.Instance.OnIapInfoLoaded += FillLabel;
            }
            else
            {
                FillLabel();
            }    

            long rewardAmount = definition.GetReward(DataCenter.PlayerModel.Level);

            string currencyType = currency;

            // Only real_balance packs are scaled, and only while a claw event is active. For
            // example, a reward of 100 with a factor of 1.5 shows 150. A fractional product is
            // rounded by Convert.ToInt64, not truncated.
            if (currencyType == "real_balance") 
            {
                ClawEventModel clawModel = ViewModel.ActiveClawModel;
                if (clawModel != null)
                    rewardAmount = System.Convert.ToInt64(rewardAmount * clawModel.Definition.ClawFactor);
            }

            string value = ToolHelper.StringifyValue(rewardAmount, "pack_offer_iap_amount");
            mProductPrice.Init(value);
        }

        _packItemDef = DataCenter.Definitions.GetDefinition<ObjectDefinition>(item.TypeId);
        mBonusName.text = _packItemDef.Name;
        mBonusIcon.LoadTexture(_packItemDef.IconId, false);

        mBackgroundTop.spriteName = BACKGROUND_BOTTOM[isGold ? 1 : 0];
        mBackgroundBottom.spriteName = BACKGROUND_TOP[isGold ? 1 : 0];
        mPresentBoxIcon.spriteName = PRESENT_BOX[isGold ? 1 : 0];

        // This registration is what delivers the Notify calls below.
        NotificationCenter.DefaultCenter.AddObserver(this, typeof(ITimeRangedEventListener));
    }

    /// <summary>
    /// Swaps the throbber for the button label and writes the formatted in-app price for _priceId.
    /// </summary>
    protected void FillLabel()
    {
        mThrobberLoading.gameObject.SetActive(false);
        mButtonLabel.gameObject.SetActive(true);
        mButtonLabel.text = InAppPurchase.Instance.GetIAPPrice(_priceId, true);
    }

    /// <summary>
    /// Setting the events to null drops every outside subscriber at once.
    /// </summary>
    public void ClearListeners()
    {
        OnBuyClick = null;
        OnInfoClick = null;
        InAppPurchase.Instance.OnIapInfoLoaded -= FillLabel;
        NotificationCenter.DefaultCenter.RemoveObserver(this, typeof(ITimeRangedEventListener));
    }

    protected void BuyClick()
    {
        if (OnBuyClick != null)
            OnBuyClick(this);
    }

    protected void InfoClick()
    {
        if (OnInfoClick != null)
            OnInfoClick(this);
    }

    /// <summary>
    /// Like SetItem, this applies the claw factor only to real_balance packs while a claw event is
    /// active.
    /// </summary>
    public void Notify(NotificationCenter.Notification notification)
    {
        // Uses the currency stored by the last SetItem.
        MarketItemDefinition definition = DataCenter.Definitions.Market.GetItemDef(_productId);

        if (definition != null)
        {
            long rewardAmount = definition.GetReward(DataCenter.PlayerModel.Level);
            
            if (_currency == "real_balance")
            {
                ClawEventModel clawModel = ViewModel.ActiveClawModel;
                if (clawModel != null)
                    rewardAmount = System.Convert.ToInt64(rewardAmount * clawModel.Definition.ClawFactor);
            }

            string value = ToolHelper.StringifyValue(rewardAmount, "pack_offer_iap_amount");
            mProductPrice.Init(value);
        }
    }
}
