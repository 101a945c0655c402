/*
 * Checks and expands the player's resource storage. Capacity and upgrade cost come from the
 * storage level table in the common definitions, indexed by the player's storage level.
 * PutItemsIntoStorage compares an incoming count with free space. When the items do not fit, it
 * shows an upgrade dialog, a plain two-button dialog or, in battle, an OK-only notice, depending
 * on CanUpgradeStorage and the current scene.
 */
using System;
using System.Collections.Generic;

public class ResourceStorageHelper
{
    private readonly IDataCenter mDataCenter;

    public ResourceStorageHelper(IDataCenter _dataCenter)
    {
        mDataCenter = _dataCenter;
    }

    private ResourceStorageLevel[] mStorageLevels { get { return mDataCenter.Definitions.CommonDef.ResourceStorageLevels; } }
    private ResourceStorageLevel mCurrentLevel { get { return mStorageLevels[mDataCenter.PlayerModel.ResourceStorageLevel]; } }
    
    public bool CanUpgradeStorage()
    {
        // Upgrading is offered only when the current level defines an upgrade cost.
        return mCurrentLevel.UpgradeCost != null;        
    }

    public void UpgradeStorage(Action _onAfterUpgrade=null)
    {
        var nextLevelStorage = mStorageLevels[mDataCenter.PlayerModel.ResourceStorageLevel+1];
        var price = mCurrentLevel.UpgradeCost;
        var reword = CostDefinition.ZERO_COST_DEFINITION;
        var upgradeInfoList = new List<string>();
        // The dialog shows the capacity gained, not the new total: going from 500 to 800 shows
        // 300.
        var increaseCapacity = nextLevelStorage.Capacity - mCurrentLevel.Capacity;
        upgradeInfoList.Add(string.Format(Locale.Instance.GetString("upgrade_storage_capacity"), increaseCapacity));
        var title = string.Format(Locale.Instance.GetString("upgrade_dialog_1_1"), Locale.Instance.GetString("warehouse_title"));
        // The upgrade command runs only when InitUpgrade invokes this callback, and
        // _onAfterUpgrade runs right after it.
        MarketController.I.InitUpgrade(price, reword, upgradeInfoList, title, _currency =>
        {
            SharedLogicCommands.UpgradeResourceStorage();
            if (_onAfterUpgrade != null)
            {
                _onAfterUpgrade();
            }
        });
    }

    public void PutItemsIntoStorage(long _itemsCount, Action<bool> _putCallback, Action _upgradeStorageCallback=null)
    {
        var usedSpace = mDataCenter.PlayerModel.CountResources();
        var capacity = mDataCenter.Definitions.CommonDef.ResourceStorageLevels[mDataCenter.PlayerModel.ResourceStorageLevel].Capacity;
        // Example: capacity 1000 with 950 used leaves 50 free, so 50 items fit and 51 do not.
        var freeSpace = capacity - usedSpace;
        var freeSpaceEnough = _itemsCount <= freeSpace;

        if (freeSpaceEnough)
        {
            // When the items fit, the callback gets false at once with no dialog; every dialog
            // path below passes true instead.
            _putCallback(false);
            return;
        }

        var caption = Locale.Instance.GetString("conflict_text");
        var titleAccept = Locale.Instance.GetString("sell_button");
        var dl = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        if (CanUpgradeStorage())
        {
            // In the upgradable case, cancel passes true to the callback, while confirm starts the
            // upgrade and never calls _putCallback.
            dl.OnCancel += () => _putCallback(true);
            dl.OnConfirm += (bool res) =>
            {
                UpgradeStorage(_upgradeStorageCallback);
            };
            dl.InitYesNo(caption, Locale.Instance.GetString("not_enough_space_in_resource_storage"), Locale.Instance.GetString("upgrade_button"), titleAccept);
        }
        else if(Locator.Updater.CurrentScene != GameScene.Battle)
        {
            dl.OnCancel += () => _putCallback(true);
            dl.InitYesNo(caption,  Locale.Instance.GetString("not_upgradable_and_not_enough_space_in_resource_storage"), Locale.Instance.GetString("cancel_button"), titleAccept);
        }
        else
        {
            // In battle only an OK dialog is shown, and confirming it passes true.
            dl.OnConfirm += (bool res) =>
            {
                _putCallback(true);
            };
            dl.InitOK(caption, Locale.Instance.GetString("not_upgradable_and_not_enough_space_in_resource_storage"));
        }
    }

    public long CountEssences(GameCurrency _currency)
    {
        long sum = 0;
        var dictionaryCurrency = _currency.GetResources();
        foreach (var resource in dictionaryCurrency)
        {
            sum += resource.Value;
        }

        return sum;
    }

}
