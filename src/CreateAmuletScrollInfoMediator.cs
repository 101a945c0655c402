/*
 * Fills an amulet craft info panel from a CraftAmuletData item: it shows the effects, the duration
 * and the gold price, and it shows each resource cost on one of two cost widgets. While it fills
 * the widgets, Init works out whether the player holds every required resource. It then shows
 * either the craft button or the buy-for-real-balance button. OnSelectClicked returns the click
 * list of whichever button that result selects, and Dispose clears the handlers that Init and
 * callers attach.
 */
using System.Collections.Generic;
using UnityEngine;


public class CreateAmuletScrollInfoMediator : MonoBehaviour
{
    [SerializeField] private UILabel mEffect;
    [SerializeField] private UILabel mChance;
    [SerializeField] private UIButton mCraftButton;
    [SerializeField] private UIButton mBuyButton;
    [SerializeField] private UILabel mTime;
    [SerializeField] private UILabel mGoldPrice;
	
	[SerializeField] private CostWidget mRes1;
    [SerializeField] private CostWidget mRes2;

    /// <summary>
    /// Kept so that SetResourceIcon can read the owning player's resource amounts.
    /// </summary>
    private CraftAmuletData mItem;

    private string LOCALE_CREATE               = "create";
    private string LOCALE_GET_FOR_REAL_BALANCE = "get_for_real_balance";

    /// <summary>
    /// Set by Init and read by OnSelectClicked; it stays true only if every resource cost is
    /// covered.
    /// </summary>
    private bool isEnoughResources = true;

    public void Init(CraftAmuletData _item)
    {
        mItem = _item;
        var def = _item.Definition;
        mGoldPrice.text = ToolHelper.StringifyValue(def.CraftCost.GameBalance);
        mTime.text = ToolHelper.StringifyTime(def.Duration);
        mEffect.text = def.Effects.GetEffectsDescriprionsList();

        // Reset before the loop so that a repeated Init does not keep an earlier shortfall.
        isEnoughResources = true;
        // Gold only colours the price label; it does not affect isEnoughResources or which button
        // appears.
        if (def.CraftCost.GameBalance > Locator.Player.GameBalance)
        {
            mGoldPrice.color = GuiColors.RED_LABEL;
        }
        else
        {
            mGoldPrice.color = GuiColors.GREEN_LABEL;
        }
        var cost = _item.Definition.CraftCost.Resources.GetSorted();
        List<CostWidget> CostWidgetsList = new List<CostWidget>();
        CostWidgetsList.Add(mRes1);
        CostWidgetsList.Add(mRes2);

        mRes1.NotEnoughColor = Color.red;
        mRes2.NotEnoughColor = Color.red;
        int i = 0;
        // Widget i shows the i-th sorted cost entry. For example, holding 5 of a resource that
        // costs 8 gives 5 >= 8, which is false, so the flag becomes false.
        foreach (var c in cost)
        {
            var available = mItem.player.Resources.Get(c.Key);
            isEnoughResources &= available >= c.Value;
            SetResourceIcon(CostWidgetsList[i], c.Key, c.Value);
						
			i++;
        }

        mCraftButton.GetComponentInChildren<UILabel>().text = Locale.Instance.GetString(LOCALE_CREATE);
        // The buy label is formatted with the real-balance cost of the missing resources.
        mBuyButton.GetComponentInChildren<UILabel>().text = Locale.Instance.GetString(LOCALE_GET_FOR_REAL_BALANCE,
                                                                 SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(_item.Definition.CraftCost));
		var locked  = def.UnlockLevel > Locator.Player.Level;

		// When the item is locked, both buttons are hidden; otherwise exactly one is shown.
		Disabler.SetActive(mCraftButton.gameObject, isEnoughResources && !locked);
		Disabler.SetActive(mBuyButton.gameObject,  !isEnoughResources && !locked);
    }

    private void SetResourceIcon(CostWidget _widget, string _resourceId, long _cost)
    {
        _widget.SetIcon(Locator.Def.Resources[_resourceId].IconId);

        _widget.SetCost(mItem.player.Resources.Get(_resourceId), _cost);
		// The lambda captures _resourceId, so each widget opens the info for its own resource.
		_widget.onResourceClick = _obj => {
			ResourceGUIHelper.I.ShowResourceInfo(_resourceId);
		};
    }

    public List<EventDelegate> OnSelectClicked
    {
        get
        {
            // Depends on the flag from the last Init, so it should be read after Init.
            return isEnoughResources ? mCraftButton.onClick : mBuyButton.onClick;
        }
    }


	public void Dispose()
    {
		mRes1.onResourceClick = null;
		mRes2.onResourceClick  = null;
		mCraftButton.onClick  = null;
		mBuyButton.onClick    = null;
    }
}
