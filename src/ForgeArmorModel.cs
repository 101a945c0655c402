/*
 * Defines CraftArmorData, an armor forge item that carries a player and a real-balance price, and
 * a mediator that fills an armor craft info panel from it. Init shows defense, attack, duration
 * and gold price, and puts each resource cost on one of two cost widgets. While it does so, it
 * works out whether every resource is covered, and it hides any widget that no cost entry uses.
 * That result decides whether the craft button or the buy button is shown, and which click list
 * OnSelectClicked returns. EnableButton and DisableButton toggle the button components, and
 * Dispose clears the handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftArmorData : ForgeArmorItemData
{
    public int CraftPriceInReals;
    public IPlayerModel player;
    /// <summary>
    /// Uses as, so this is null when Model is not an ArmorModel.
    /// </summary>
    public ArmorModel ArmorModel { get { return Model as ArmorModel; } }


}
public class CreateArmorScrollInfoMediator : MonoBehaviour
{
    [SerializeField] private UILabel mArmor;
    [SerializeField] private UILabel mAttack;
    [SerializeField] private UIButton mCraftButton;
    [SerializeField] private UIButton mBuyButton;
    [SerializeField] private UILabel mTime;
    [SerializeField] private UILabel mGoldPrice;
	
	[SerializeField] private CostWidget mRes1;
    [SerializeField] private CostWidget mRes2;

    private CraftArmorData mItem;

    private string LOCALE_CREATE               = "create";
    private string LOCALE_GET_FOR_REAL_BALANCE = "get_for_real_balance";

    /// <summary>
    /// Written by Init, read by OnSelectClicked; false once any resource cost exceeds what the
    /// player holds.
    /// </summary>
    private bool isEnoughResources = true;

    public void Init(CraftArmorData _item)
    {
        mItem = _item;
        var def = _item.Definition;
        mArmor.text = def.Defense.ToString();
        mAttack.text = def.Attack.ToString();
        mTime.text      = ToolHelper.StringifyTime(def.Duration);
        mGoldPrice.text = ToolHelper.StringifyValue(def.CraftCost.GameBalance);
        // Reset so that an earlier shortfall does not carry into this Init.
        isEnoughResources = true;
        // Gold colours the label only; it plays no part in choosing a button.
        if (def.CraftCost.GameBalance > Locator.Player.GameBalance)
        {
            mGoldPrice.color = GuiColors.RED_LABEL;
        }
        else
        {
            mGoldPrice.color = GuiColors.GREEN_LABEL;
        }
        var cost = def.CraftCost.Resources.GetSorted();
        List<CostWidget> CostWidgetsList = new List<CostWidget>();
        CostWidgetsList.Add(mRes1);
        CostWidgetsList.Add(mRes2);

        mRes1.NotEnoughColor = Color.red;
        mRes2.NotEnoughColor = Color.red;
        int i = 0;
        foreach (var c in cost)
        {
            var available = mItem.player.Resources.Get(c.Key);
            // Once false, &= keeps the flag false for the remaining entries.
            isEnoughResources &= available >= c.Value;
            // Reactivated because an earlier Init may have hidden this widget.
            Disabler.SetActive(CostWidgetsList[i].gameObject, true);
            SetResourceIcon(CostWidgetsList[i], c.Key, c.Value);

            i++;
        }
        // Continues from the index the loop reached. With one cost entry, i is 1, so mRes2 is
        // hidden and its click handler is cleared.
        for (; i < CostWidgetsList.Count; i++)
        {
            CostWidgetsList[i].onResourceClick = null;
            Disabler.SetActive(CostWidgetsList[i].gameObject, false);
        }

        mCraftButton.GetComponentInChildren<UILabel>().text = Locale.Instance.GetString(LOCALE_CREATE);
        mBuyButton.GetComponentInChildren<UILabel>().text = Locale.Instance.GetString(LOCALE_GET_FOR_REAL_BALANCE,
                                                                 SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(def.CraftCost));
        var locked = def.UnlockLevel > Locator.Player.Level;
        // Craft is shown only when all resources are covered and the item is unlocked; buy is
        // shown only when something is short and the item is unlocked.
        Disabler.SetActive(mCraftButton.gameObject, isEnoughResources && !locked);
        Disabler.SetActive(mBuyButton.gameObject, !isEnoughResources && !locked);
    }

    private void SetResourceIcon(CostWidget _widget, string _resourceId, long _cost)
    {
        _widget.SetIcon(Locator.Def.Resources.Resources[_resourceId].IconId);

        _widget.SetCost(mItem.player.Resources.Get(_resourceId), _cost);
		// Captures _resourceId so that each widget opens the info for its own resource.
		_widget.onResourceClick = _obj => {
			ResourceGUIHelper.I.ShowResourceInfo(_resourceId);
		};
    }

    public List<EventDelegate> OnSelectClicked
    {
        get
        {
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

    /// <summary>
    /// Sets the UIButton components' enabled flag on both buttons; visibility is left to Disabler
    /// in Init.
    /// </summary>
    public void EnableButton()
    {
        mCraftButton.enabled = true;
        mBuyButton.enabled = true;
    }
	public void DisableButton()
	{
		mCraftButton.enabled = false;
		mBuyButton.enabled = false;
	}

}
