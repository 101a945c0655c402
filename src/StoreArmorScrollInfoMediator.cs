/*
 * Shows a stored armor's stats and sets its select button by dragon state. It also opens the
 * amulet insert dialog for the armor in the stack's first entry. Init must run before the amulet
 * button is clicked, because the click handler depends on the model that Init stores.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


public class StoreArmorScrollInfoMediator : MonoBehaviour, IStoreScrollInfoMediator
{
    [SerializeField]
    UILabel mArmor;

    [SerializeField]
    UILabel mAtack;

    [SerializeField]
    UILabel mDragonName;

    [SerializeField]
    ColoredButton mSelectButton;

    [SerializeField]
    FilledProgressBar mProgressBar;

    [SerializeField]
    GameObject mDragonNameGameObject;

    [SerializeField]
    UILabel mSelectButtonLabel;

    [SerializeField]
    UILabel mLevelText;

    [SerializeField]
    ColoredButton mButtonSelectColored;

    [SerializeField]
    ColoredButton mButtonAmulelets;

    bool mIsWornByCurrentDragon;

    StoreArmorData mData;

    ArmorModel mArmorModel;

    string SELECT_BUTTON_LABEL_WEAR = "wear_armor";
    string SELECT_BUTTON_LABEL_SWAP = "swap_armor";
    string SELECT_BUTTON_LABEL_REMOVE = "remove_armor";
    string AMULETS_BUTTON = "amulets_label";

    public UILabel SelectButtonLabel { get { return mSelectButtonLabel; } }

    public void Init(StoreArmorData _data, DragonObjectModel _dragon = null, bool _isWornByCurrentDragon = false)
    {
        mIsWornByCurrentDragon = _isWornByCurrentDragon;

        // A missing dragon and a dragon with an empty name are treated alike: the button shows the
        // green wear style.
        string label = _dragon == null ? string.Empty : _dragon.Name;

        if (label == string.Empty)
        {
            mSelectButtonLabel.text = Locale.Get(SELECT_BUTTON_LABEL_WEAR);
            mButtonSelectColored.normalSprite = "button_green";
            mButtonSelectColored.CurrentColor = ColoredButton.ButtonColors.GREEN;
        }
        else if (!mIsWornByCurrentDragon)
        {
            mSelectButtonLabel.text = Locale.Get(SELECT_BUTTON_LABEL_SWAP);
            mButtonSelectColored.normalSprite = "button_orange";
            mButtonSelectColored.CurrentColor = ColoredButton.ButtonColors.ORANGE;
        }
        else if (mIsWornByCurrentDragon)
        {
            mSelectButtonLabel.text = Locale.Get(SELECT_BUTTON_LABEL_REMOVE);
            mButtonSelectColored.normalSprite = "button_orange";
            mButtonSelectColored.CurrentColor = ColoredButton.ButtonColors.ORANGE;
        }

        EventDelegate.Add(mButtonAmulelets.onClick, OnAmuletClick);

        SetDragonName(label);
        mData = _data;
        // With an empty stack, the stats and mArmorModel keep whatever they held before.
        if (mData.Amount == 0)
            return;

        int itemId = _data.GetItemId(0);
        mArmorModel = Locator.GlobalModel.ForgeStorage.Items[itemId] as ArmorModel;
        // The definition is needed only for the rarity passed to the XP calculation below.
        ArmorDefinition d = mArmorModel == null ? null : Locator.GlobalModel.Definitions.Armors.GetArmor(mArmorModel.TypeId);

        if (mArmorModel != null)
        {
            mAtack.text = mArmorModel.Attack.ToString();
            mArmor.text = mArmorModel.Defense.ToString();
            mLevelText.text = mArmorModel.Level.ToString();
            mButtonAmulelets.Text = Locale.Get(AMULETS_BUTTON);
            // The bar shows current experience against the XP required for this level and rarity.
            mProgressBar.SetProgress(mArmorModel.Experience , SharedLogicQuery.Instance.Armors.CalculateRequiredXP(mArmorModel.Level, d.Rarity));
        }
    }

    private void OnAmuletClick()
    {
        // Does nothing without an armor model. It also stops when HelpUserHasNoSmeltery returns
        // true, which is the path that shows its own help.
        if (mArmorModel == null || SmelteryHelper.HelpUserHasNoSmeltery())
            return;

        GuiManager.I.ShowDialog<DialogAmuletInsertMediator>().InitWithArmor(mArmorModel.ItemId);
    }

    public List<EventDelegate> OnSelectClicked { get { return mSelectButton.onClick; } }

    void SetDragonName(string _dragonName)
    {
        if (string.IsNullOrEmpty(_dragonName))
        {
            Disabler.SetActive(mDragonNameGameObject, false);
        }
        else
        {
            Disabler.SetActive(mDragonNameGameObject, true);
            mDragonName.text = _dragonName;
        }
    }

    private void Destroy()
    {
        // Detaches the amulet handler that Init attached.
        EventDelegate.Remove(mButtonAmulelets.onClick, OnAmuletClick);
    }

    public void HideButtons(bool hide)
    {
        // The value is passed as the active state, so true shows both buttons and false hides
        // them.
        NGUITools.SetActive(mSelectButton.gameObject, hide);
        NGUITools.SetActive(mButtonAmulelets.gameObject, hide);
    }

    public void EnableAmuletsButton(bool enabled)
    {
        mButtonAmulelets.isEnabled = enabled;
    }
}
