/*
 * Shows a congratulation dialog for a definition the player can now craft. Init fills the element
 * list and rarity for forge items, the name and icon for all, and stats, time and costs for armor.
 * Amulet definitions throw after the shared fields are filled. The create button closes every
 * dialog and opens armory crafting filtered to the definition's elements.
 */
using System.Globalization;
using Garsatia.Gui;
using UnityEngine;
using System.Collections.Generic;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DialogUnlockItemMediator), "DialogUnlockItem")]
public class DialogUnlockItemMediator : ViewBase
{
    #region MonoBehavior variables

    [SerializeField]
    UIButton mXButton;
    [SerializeField]
    UIButton mCreateButton;

    [SerializeField]
    UILabel mItemTitleLabel;
    [SerializeField]
    UILabel mWindowTitleLabel;
    [SerializeField]
    UILabel mTextInfoLabel;

    [SerializeField]
    CarouselElementList mElementList;


    [SerializeField]
    TextureLoaderMediator mItemTexture;

    [SerializeField]
    RarityRatingElement mItemRarity;

    [SerializeField]
    UILabel mAttackLabel;

    [SerializeField]
    UILabel mDefenceLabel;


    [SerializeField]
    CostWidget mCostWidget1;

    [SerializeField]
    CostWidget mCostWidget2;

    [SerializeField]
    UILabel mTime;
    [SerializeField]
    UILabel mGold;

    #endregion

    ObjectDefinition _objectDefinition;

    public void Init(ObjectDefinition definition)
    {
        _objectDefinition = definition;

        mWindowTitleLabel.text = Locale.Instance.GetString("congrats");
        mTextInfoLabel.text = Locale.Instance.GetString("now_you_can_create");


        // Element list and rarity are filled only for forge item definitions.
        if (definition is ForgeItemObjectDefinition)
        {
            mElementList.SetElements(((ForgeItemObjectDefinition)definition).Elements, ElementIconType.MarketIcon);

            mItemRarity.SetRarity(((ForgeItemObjectDefinition)definition).Rarity);
        }

        mItemTitleLabel.text = definition.Name;
        mItemTexture.LoadTexture(definition.IconId);

        // Handlers are cleared before adding, so calling Init again does not stack click handlers.
        mCreateButton.onClick.Clear();
        mCreateButton.onClick.Add(new EventDelegate(OnCreateClick));
        mXButton.onClick.Clear();
        mXButton.onClick.Add(new EventDelegate(OnCloseCLick));

        if (definition is ArmorDefinition)
        {
            var ad = (ArmorDefinition)definition;

            mAttackLabel.text = ad.Attack.ToString(CultureInfo.InvariantCulture);
            mDefenceLabel.text = ad.Defense.ToString(CultureInfo.InvariantCulture);

            //usr time
            mTime.text = ToolHelper.StringifyTime(ad.Duration);
            //usr gold



            mGold.text = ToolHelper.StringifyValue(ad.CraftCost.GameBalance);


            // Sorted resources fill the widgets in order, so a craft cost may list at most two
            // resources before indexing past the two-widget list throws.
            var sd = ad.CraftCost.Resources.GetSorted();

            var costWidgetReference = new List<CostWidget>() { mCostWidget1, mCostWidget2 };

            mCostWidget1.NotEnoughColor = Color.red;
            mCostWidget2.NotEnoughColor = Color.red;

            var iter = 0;


            foreach (var resourcePair in sd)
            {
                SetResourceIcon(costWidgetReference[iter], resourcePair.Key, resourcePair.Value);

                iter++;
            }
        }
        else if (definition is AmuletDefinition)
        {
            throw new System.NotImplementedException("Амулеты не подерживаются");
        }
    }


    #region MonoBehavior listeners

    void OnCloseCLick()
    {
        Close();
    }

    /// <summary>
    /// The widget gets the player's stock and the required amount, and its click opens the
    /// resource's info.
    /// </summary>
    private void SetResourceIcon(CostWidget widget, string resourceId, long cost)
    {
        widget.SetIcon(Locator.Def.Resources.Resources[resourceId].IconId);
        widget.SetCost(DataCenter.PlayerModel.Resources.Get(resourceId), cost);
        widget.onResourceClick = obj =>
            {
                this.Use<IResourceGUIHelper>().ShowResourceInfo(resourceId);
            };
    }

    void OnCreateClick()
    {
        var itemType = ForgeItemTypes.Armor;
        if (_objectDefinition is AmuletDefinition)
        {
            itemType = ForgeItemTypes.Amulet;
        }

        // Every open dialog closes before the armory opens, including this one.
        GuiManager.I.Dialog.CloseAll(true);

        var showDialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
        // The cast assumes the stored definition is a ForgeItemObjectDefinition; other types throw
        // here.
        showDialog.InitCraft(DataCenter.ModelsPool.GetForge(), itemType, ((ForgeItemObjectDefinition)_objectDefinition).Elements);
    }
    #endregion

    #region IMediator

    public override ViewType ViewType
    {
        get
        {
            return ViewType.Dialog;
        }
    }

    /// <summary>
    /// Clears the click handlers added in Init.
    /// </summary>
    protected override void OnDispose()
    {
        base.OnDispose();

        mCreateButton.onClick.Clear();
        mXButton.onClick.Clear();
    }
    #endregion
}
