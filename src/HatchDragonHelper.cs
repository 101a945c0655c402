/*
 * Runs a dragon-hatching action only when the given storage has room for one more dragon. A full
 * storage that can be upgraded opens the storage screen to try an upgrade. The saved action then
 * runs shortly after the upgrade completes, or the fail action runs if the upgrade is refused. A
 * full storage that can't be upgraded fails at once and shows a dialog.
 */
using System;

public class HatchDragonHelper
{
	private const float DELAY = 0.01f;
	
	public delegate void TryHatchDragonAction();
	
	private TryHatchDragonAction mSavedAction;
	private TryHatchDragonAction mFailAction;
	
	private StorageMapObjectView mStorageView;
	private StorageMapObjectModel mStorage;
	
	public HatchDragonHelper(StorageMapObjectView _storageView)
	{
		mStorageView = _storageView;
		mStorage = mStorageView == null ? null : _storageView.Model;
	}
	
	public void HatchDragon(Action _action, Action _failAction)
	{
		// Without a storage there is nothing to check, so the action runs directly.
		if (mStorage == null)
		{
			_action();
			return;
		}
		StorageDefinition def = mStorage.Definition as StorageDefinition;
		// Only the upgrade branch sets mSavedAction, so a second call while an upgrade is pending
		// throws.
		if (mSavedAction != null)
		{
			throw new Exception("Helper is busy");
		}
		// Room means fewer dragons than capacity, e.g. 3 of 4; a null capacity falls through to
		// the upgrade or fail branches.
		if (def.DragonCapacity != null && mStorage.DragonsId.Count < def.DragonCapacity.Value)
		{
			_action();
		}
		else if (mStorage.Definition.Upgradable)
		{
			mSavedAction = new TryHatchDragonAction(_action);
			mFailAction = new TryHatchDragonAction(_failAction);
			var dialog = GuiManager.I.ShowScreen<ScreenDragonStorageMediator>(false);
			dialog.Init(mStorageView);
			dialog.TryUpgrade(HatchResultPostActionHandler);
		}
		else
		{
			_failAction();
			//  no free place to add a dragon to   
			GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Instance.GetString("no_place_title"), Locale.Instance.GetString("no_place"), "close");
		}
	}
	
	private void HatchResultPostActionHandler(bool _result)
	{
		if (_result)
		{
			// The upgrade has started but not finished, so the saved action waits for
			// OnUpgradeComplete.
			mStorage.OnUpgradeComplete += StorageUpgradeComliteHandler;
		}
		else
		{
			mFailAction();
			mFailAction = null;
			mSavedAction = null;
		}
	}
	
	private void StorageUpgradeComliteHandler(MapObjectModelEvent _event)
	{
		mStorage.OnUpgradeComplete -= StorageUpgradeComliteHandler;
		// The timer runs the saved action DELAY (0.01) seconds after the upgrade event, and both
		// stored actions are cleared after it runs.
		Timer t = Timer.Create<DummyTimer>();
		t.OnTimeIsUp += OnTimerHandler;
		t.SetTime(DELAY);
	}
	
	private void OnTimerHandler(Timer _source)
	{
		// do some delay
		_source.OnTimeIsUp -= OnTimerHandler;
		_source.Stop();
		mSavedAction();
		mSavedAction = null;
		mFailAction = null;
	}
}
