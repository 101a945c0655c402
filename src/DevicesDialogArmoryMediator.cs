/*
 * Configures an armory dialog variant for three views: crafting, storage, and armor picking. Each
 * public Init method sets the locale keys and mode, builds the item strategy, and creates the
 * Armor and Amulet tabs. It then applies this variant's own layout sizes and hands over to the
 * base InitCommon. Switching tabs opens a fresh dialog through GuiManager and closes this one,
 * rather than swapping the strategy in place. SetCraftSize and SetStorageSize write to mStrategy,
 * so they run only after the strategy has been chosen.
 */
using UnityEngine;

public class DevicesDialogArmoryMediator : DialogArmoryMediatorBase
{
    /// <summary>
    /// Layout values for the two modes. The craft view uses a 490-high border and 250x448 cells,
    /// and the storage view a 440-high border and 250x410 cells, so craft cells are 38 taller. The
    /// two Y values go to the strategy's craftItemsContainerY.
    /// </summary>
    private const int CRAFT_ITEMS_CONTAINER_SIZE = 490;
    private const int STORAGE_ITEMS_CONTAINER_SIZE = 440;
    private const int CRAFT_ITEMS_CONTAINER_Y = -74;
    private const int STORAGE_ITEMS_CONTAINER_Y = -100;
    private const int CRAFT_ITEMS_WIDTH = 250;
    private const int CRAFT_ITEMS_HEIGHT = 448;
    private const int STORAGE_ITEMS_WIDTH = 250;
    private const int STORAGE_ITEMS_HEIGHT = 410;
    
    /// <summary>
    /// Hidden in craft mode; the storage and pick paths in this class leave its visibility alone.
    /// </summary>
    [SerializeField] private UIPanel mCapacityPanel;
    
    public override DialogArmoryMediatorBase InitCraft(
        ForgeMapObjectModel forge, 
        ForgeItemTypes type, 
        int selectedElement = 0, 
        bool deactivateOtherTabs = false, 
        ForgeItemPicker picker = null,
        ForgeItemFilter filter = null)
    {
        SetLocaleKeys(CRAFT_HEADER, CRAFT_INFO_LOCALE);

        mMode = Mode.Craft;
        mForge = forge;
        // There is no default case, so a type other than Armor or Amulet leaves mStrategy as it
        // was, and SetCraftSize later writes to whatever it holds.
        switch (type) 
        {
            case ForgeItemTypes.Armor:
                mStrategy = new CraftArmoryStrategy(DataCenter, this, mForge, picker, filter);
                break;
            case ForgeItemTypes.Amulet:
                mStrategy = new CraftAmuletStrategy(DataCenter, this, mForge, picker, filter);
                break;
        }
        
        // Both tabs are created every time, keyed by the enum names, so SelectTab and
        // DeactivateTab can address them with type.ToString().
        ArmorTab = mCraftTabs.CreateTab();
        ArmorTab.SetLabel(Locale.Instance.GetString("armor_create"));
        mCraftTabs.AddTab(ArmorTab, ForgeItemTypes.Armor.ToString());
    
        AmuletTab = mCraftTabs.CreateTab();
        AmuletTab.SetLabel(Locale.Instance.GetString("amulet_create"));
        mCraftTabs.AddTab(AmuletTab, ForgeItemTypes.Amulet.ToString());
            
        mCraftTabs.Init();
        mCraftTabs.SelectTab(type.ToString());
      
        // Each handler opens a new dialog for its type and closes this one. The selected element
        // resets to 0, picker and filter are passed as null, and mForge is read at click time.
        ArmorTab.onChangeHandler += () =>
        {
            var dialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
            dialog.InitCraft(mForge, ForgeItemTypes.Armor, 0, false, null, null);
            Close();
        };
        
        AmuletTab.onChangeHandler += () =>        
        {
            var dialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
            dialog.InitCraft(mForge, ForgeItemTypes.Amulet, 0, false, null, null);
            Close();
        };
        
        NGUITools.SetActive(mCapacityPanel.gameObject, false);
        
        // Only the tab of the other type is deactivated. The two checks exclude each other, so at
        // most one tab is switched off.
        if (deactivateOtherTabs)
        {
            if (type == ForgeItemTypes.Amulet)
            {
                mCraftTabs.DeactivateTab(ForgeItemTypes.Armor.ToString());
            }
            if (type == ForgeItemTypes.Armor)
            {
                mCraftTabs.DeactivateTab(ForgeItemTypes.Amulet.ToString());
            }
        }

        // Must come after the strategy assignment above, since it sets craftItemsContainerY on
        // mStrategy.
        SetCraftSize();

        InitCommon(forge, type, selectedElement, picker, filter);

        return this;
    }
    
    public override DialogArmoryMediatorBase InitStorage(ForgeMapObjectModel forge, 
        ForgeItemTypes type, int selectedElement = 0, ForgeItemPicker picker = null, ForgeItemFilter filter = null, bool deactivateOtherTabs = false)
    {
        SetLocaleKeys(STORE_HEADER, STORE_INFO_LOCALE);
        mMode = Mode.Storage;
        
        switch (type) 
        {
            case ForgeItemTypes.Armor:
                mStrategy = new StorageArmoryStrategy(DataCenter, this, forge, picker, filter);
                break;
            case ForgeItemTypes.Amulet:
                mStrategy = new StorageAmuletStrategy(DataCenter, this, forge, picker, filter);
                break;
        }
            
        ArmorTab = mCraftTabs.CreateTab();
        ArmorTab.SetLabel(Locale.Instance.GetString("armor_label"));
        mCraftTabs.AddTab(ArmorTab, ForgeItemTypes.Armor.ToString());
                
        AmuletTab = mCraftTabs.CreateTab();
        AmuletTab.SetLabel(Locale.Instance.GetString("amulets_label"));
        mCraftTabs.AddTab(AmuletTab, ForgeItemTypes.Amulet.ToString());
        
        mCraftTabs.Init();
        mCraftTabs.SelectTab(type.ToString()); 

        // This method does not assign mForge before wiring the handlers; they read the field only
        // when a tab is clicked.
        ArmorTab.onChangeHandler += () =>
        {
            var dialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
            dialog.InitStorage(mForge, ForgeItemTypes.Armor, 0, null, null, false);
            Close();
        };
        
        AmuletTab.onChangeHandler += () =>        
        {
            var dialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
            // The amulet storage tab gets its own picker. Its StoreAmulet callback returns false
            // when SmelteryHelper.HelpUserHasNoSmeltery() is true; otherwise it opens the amulet
            // insert dialog for the item's ItemId and returns true. The item's Model is cast to
            // AmuletModel without a type check.
            var amuletTapPicker = new ForgeItemPicker();
                        
            amuletTapPicker.StoreAmulet((item) =>
            {
                if (SmelteryHelper.HelpUserHasNoSmeltery())
                    return false;
            
                AmuletModel model = (AmuletModel) item.Model;
                GuiManager.I.Dialog.ShowDialog<DialogAmuletInsertMediator>().InitWithAmulet(model.ItemId);
                return true;
            });
            
            dialog.InitStorage(mForge, ForgeItemTypes.Amulet, 0, amuletTapPicker, null, false);
            Close();
        };
        
        // Storage mode explicitly activates the tab strip's GameObject, while craft mode leaves it
        // as it is.
        NGUITools.SetActive(mCraftTabs.gameObject, true);

        if (deactivateOtherTabs)
        {
            if (type == ForgeItemTypes.Amulet)
            {
                mCraftTabs.DeactivateTab(ForgeItemTypes.Armor.ToString());
            }
            if (type == ForgeItemTypes.Armor) 
            {
                mCraftTabs.DeactivateTab(ForgeItemTypes.Amulet.ToString());
            }
        }

        SetStorageSize();

        InitCommon(forge, type, selectedElement, picker, filter);

        return this;
    }
    
    /// <summary>
    /// Armor picking for one dragon. The dragon's ElementTypes mask serves both as the strategy
    /// filter and as the selected element passed to InitCommon. No tab handlers are attached here;
    /// the Armor tab is selected and the Amulet tab is always deactivated.
    /// </summary>
    public override DialogArmoryMediatorBase InitStorageToPickArmor(DragonObjectModel dragonModel, ForgeMapObjectModel forge)
    {
        SetLocaleKeys(STORE_HEADER, STORE_INFO_LOCALE);
        mMode = Mode.PickArmor;

        mForge = forge;
        mDragonModel = dragonModel;

        var element = dragonModel.Definition.ElementTypes;

        mStrategy = new PickArmorArmoryStrategy(DataCenter, this, forge, dragonModel);
        mStrategy.SetFilter(element);

        ArmorTab = mCraftTabs.CreateTab();
        ArmorTab.SetLabel(Locale.Instance.GetString("armor_label"));
        mCraftTabs.AddTab(ArmorTab, ForgeItemTypes.Armor.ToString());

        AmuletTab = mCraftTabs.CreateTab();
        AmuletTab.SetLabel(Locale.Instance.GetString("amulet_label"));
        mCraftTabs.AddTab(AmuletTab, ForgeItemTypes.Amulet.ToString());

        mCraftTabs.Init();
        mCraftTabs.SelectTab(ForgeItemTypes.Armor.ToString());
        mCraftTabs.DeactivateTab(ForgeItemTypes.Amulet.ToString());

        SetStorageSize();

        InitCommon(forge, ForgeItemTypes.Armor, element);

        return this;
    }

    /// <summary>
    /// The border height, grid cell size and strategy container Y are set together in both size
    /// methods, so a layout change for one mode means updating all three of its constants.
    /// </summary>
    private void SetCraftSize()
    {
        mInternalBorder.height = CRAFT_ITEMS_CONTAINER_SIZE;

        mList.mGrid.cellWidth = CRAFT_ITEMS_WIDTH;
        mList.mGrid.cellHeight = CRAFT_ITEMS_HEIGHT;

        mStrategy.craftItemsContainerY = CRAFT_ITEMS_CONTAINER_Y;
    }

    private void SetStorageSize()
    {
        mInternalBorder.height = STORAGE_ITEMS_CONTAINER_SIZE;

        mList.mGrid.cellWidth = STORAGE_ITEMS_WIDTH;
        mList.mGrid.cellHeight = STORAGE_ITEMS_HEIGHT;

        mStrategy.craftItemsContainerY = STORAGE_ITEMS_CONTAINER_Y;
    }
}
